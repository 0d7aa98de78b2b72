// Local stand-in for the web services the app calls (worldweatheronline, the Bing picture
// archive, the Facebook Graph API), written from the app's callers, not from the real services.
// This part answers the weather forecast and the Bing picture archive, from data/weather.json
// and data/bing.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace Services
{
    internal sealed class Feeds
    {
        internal static readonly JsonSerializerOptions DataOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

        private readonly List<Place> _places = Load<WeatherFile>("weather.json").Places;
        private readonly List<Picture> _pictures = Load<BingFile>("bing.json").Images;

        internal static T Load<T>(string name)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name));
            return JsonSerializer.Deserialize<T>(json, DataOptions);
        }

        // q=PLACE&num_of_days=N: N days from today, the place's days cycled.
        public Reply Weather(Dictionary<string, string> args)
        {
            string query = args.GetValueOrDefault("q", "").Trim();
            Place place = _places.FirstOrDefault(p => p.Name.Equals(query, StringComparison.OrdinalIgnoreCase));
            if (place == null)
                return Xml(new XElement("data", new XElement("error",
                    new XElement("msg", "Unable to find any matching weather location to the query submitted!"))));

            XElement data = new XElement("data", new XElement("request",
                new XElement("type", "City"), new XElement("query", place.Area)));
            // Dates are today plus the day's index, and the figures cycle through the place's
            // stored days, so num_of_days=5 for a place with 2 stored days gives stored days 0, 1,
            // 0, 1, 0; the real service reports an actual forecast.
            int days = Number(args, "num_of_days", 1);
            for (int i = 0; i < days; i++)
            {
                Day day = place.Days[i % place.Days.Count];
                data.Add(new XElement("weather",
                    new XElement("date", DateTime.Today.AddDays(i).ToString("yyyy-MM-dd")),
                    new XElement("tempMaxF", day.MaxF),
                    new XElement("tempMinF", day.MinF),
                    new XElement("weatherIconUrl", day.Icon),
                    new XElement("weatherDesc", day.Desc)));
            }
            return Xml(data);
        }

        // idx=I&n=N: up to N pictures starting at index I.
        public Reply Bing(Dictionary<string, string> args)
        {
            int idx = Number(args, "idx", 0);
            int n = Number(args, "n", 1);
            XElement images = new XElement("images");
            foreach (Picture picture in _pictures.Skip(idx).Take(n))
                images.Add(new XElement("image",
                    new XElement("url", picture.Url),
                    new XElement("copyright", picture.Copyright)));
            return Xml(images);
        }

        // A missing or negative number gives the default.
        private static int Number(Dictionary<string, string> args, string key, int fallback)
        {
            return int.TryParse(args.GetValueOrDefault(key), out int value) && value >= 0 ? value : fallback;
        }

        private static Reply Xml(XElement root)
        {
            return Reply.Xml("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + root.ToString(SaveOptions.DisableFormatting));
        }

        private sealed class WeatherFile { public List<Place> Places { get; set; } }
        private sealed class Place { public string Name { get; set; } public string Area { get; set; } public List<Day> Days { get; set; } }
        private sealed class Day { public int MaxF { get; set; } public int MinF { get; set; } public string Desc { get; set; } public string Icon { get; set; } }
        private sealed class BingFile { public List<Picture> Images { get; set; } }
        private sealed class Picture { public string Url { get; set; } public string Copyright { get; set; } }
    }
}
