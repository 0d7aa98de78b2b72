namespace Android_Web_Browser
{
    /// <summary>
    /// One day of the forecast, as a row of listBox1. The names match the bindings in the list's
    /// template.
    /// </summary>
    public class WeatherInfo
    {
        public string day_of_week { get; set; }
        public string high { get; set; }
        public string low { get; set; }
        public string icon { get; set; }
        public string condition { get; set; }
    }
}
