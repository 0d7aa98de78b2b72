// The phone stand-in's XAML build step: a stand-in for the Windows Phone SDK's markup compiler.
//
// For every AdditionalFiles item ending in .xaml whose root element has x:Class="Ns.Cls", it
// generates the other half of the partial class: one internal field per element with x:Name,
// and InitializeComponent(), which loads the XAML through Application.LoadComponent and then
// binds the fields with FindName. Element types are looked up in the compilation, so this step
// knows nothing about the stand-in library itself.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Text;

namespace Phone.Xaml
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string PresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        const string ClrNamespacePrefix = "clr-namespace:";

        // Where an element of the default (presentation) namespace is looked for, in this order.
        static readonly string[] PresentationClrNamespaces =
        {
            "System.Windows.Controls",
            "System.Windows.Controls.Primitives",
            "System.Windows.Shapes",
            "System.Windows.Media.Animation",
            "System.Windows.Media.Imaging",
            "System.Windows.Media",
            "System.Windows",
            "System.Windows.Documents",
        };

        // Templates have a name scope of their own: names inside them get no field.
        static readonly string[] Templates = { "DataTemplate", "ControlTemplate", "ItemsPanelTemplate" };

        static readonly DiagnosticDescriptor TypeNotFound = new DiagnosticDescriptor(
            "PHX001", "XAML element type not found", "XAML element type not found: {0}",
            "PhoneXaml", DiagnosticSeverity.Warning, isEnabledByDefault: true);

        static readonly DiagnosticDescriptor UnreadableXaml = new DiagnosticDescriptor(
            "PHX002", "XAML file could not be read", "XAML file could not be read: {0}: {1}",
            "PhoneXaml", DiagnosticSeverity.Warning, isEnabledByDefault: true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var xamlFiles = context.AdditionalTextsProvider
                .Where(file => file.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Combine(context.AnalyzerConfigOptionsProvider)
                .Select((pair, _) => (File: pair.Left, Uri: "/" + LinkOf(pair.Left, pair.Right)));

            context.RegisterSourceOutput(xamlFiles.Combine(context.CompilationProvider),
                (spc, pair) => Generate(spc, pair.Left.File, pair.Left.Uri, pair.Right));
        }

        static string LinkOf(AdditionalText file, AnalyzerConfigOptionsProvider options)
        {
            options.GetOptions(file).TryGetValue("build_metadata.AdditionalFiles.Link", out string link);
            if (string.IsNullOrWhiteSpace(link))
                link = Path.GetFileName(file.Path);
            return link.Replace('\\', '/').TrimStart('/');
        }

        static void Generate(SourceProductionContext spc, AdditionalText file, string uri, Compilation compilation)
        {
            XDocument doc;
            try
            {
                string text = file.GetText(spc.CancellationToken)?.ToString() ?? "";
                doc = XDocument.Parse(text, LoadOptions.SetLineInfo);
            }
            catch (XmlException e)
            {
                spc.ReportDiagnostic(Diagnostic.Create(UnreadableXaml, At(file, e.LineNumber, e.LinePosition), file.Path, e.Message));
                return;
            }

            string xClass = (string)doc.Root.Attribute(XName.Get("Class", XamlNs));
            if (string.IsNullOrWhiteSpace(xClass))
                return;

            var fields = new List<(string Name, string Type)>();
            foreach (XElement element in NamedElements(doc.Root))
            {
                string name = ((string)element.Attribute(XName.Get("Name", XamlNs))).Trim();
                if (SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None)
                    name = "@" + name;
                if (!SyntaxFacts.IsValidIdentifier(name.TrimStart('@')) || fields.Any(f => f.Name == name))
                    continue;

                INamedTypeSymbol type = Resolve(element.Name, compilation);
                if (type == null)
                {
                    var info = (IXmlLineInfo)element;
                    string prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
                    string shown = string.IsNullOrEmpty(prefix) ? element.Name.LocalName : prefix + ":" + element.Name.LocalName;
                    spc.ReportDiagnostic(Diagnostic.Create(TypeNotFound, At(file, info.LineNumber, info.LinePosition), shown));
                }
                fields.Add((name, type?.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat) ?? "object"));
            }

            spc.AddSource(HintName(uri), Emit(xClass.Trim(), uri, fields));
        }

        // Elements with x:Name below the root, walking through property elements
        // (<Grid.RowDefinitions>, <phone:PhoneApplicationPage.Resources>, ...) but not into templates.
        static IEnumerable<XElement> NamedElements(XElement parent)
        {
            foreach (XElement child in parent.Elements())
            {
                bool isPropertyElement = child.Name.LocalName.IndexOf('.') >= 0;
                if (!isPropertyElement && Templates.Contains(child.Name.LocalName))
                    continue;
                if (!isPropertyElement && child.Attribute(XName.Get("Name", XamlNs)) != null)
                    yield return child;
                foreach (XElement named in NamedElements(child))
                    yield return named;
            }
        }

        static INamedTypeSymbol Resolve(XName element, Compilation compilation)
        {
            string xmlns = element.NamespaceName;
            if (xmlns == PresentationNs)
            {
                return PresentationClrNamespaces
                    .Select(ns => compilation.GetTypeByMetadataName(ns + "." + element.LocalName))
                    .FirstOrDefault(type => type != null);
            }
            if (xmlns.StartsWith(ClrNamespacePrefix, StringComparison.Ordinal))
            {
                string ns = xmlns.Substring(ClrNamespacePrefix.Length).Split(';')[0].Trim();
                return compilation.GetTypeByMetadataName(ns + "." + element.LocalName);
            }
            return null;
        }

        static string Emit(string xClass, string uri, List<(string Name, string Type)> fields)
        {
            int dot = xClass.LastIndexOf('.');
            string ns = dot < 0 ? null : xClass.Substring(0, dot);
            string cls = xClass.Substring(dot + 1);

            var sb = new StringBuilder();
            string indent = ns == null ? "" : "    ";
            void Line(string s) => sb.AppendLine(s.Length == 0 ? "" : indent + s);

            sb.AppendLine("// <auto-generated/> by the phone stand-in's XAML step");
            if (ns != null)
                sb.AppendLine("namespace " + ns).AppendLine("{");
            Line("partial class " + cls);
            Line("{");
            foreach (var field in fields)
                Line($"    internal {field.Type} {field.Name};");
            Line("    private bool _contentLoaded;");
            Line("");
            Line("    [global::System.Diagnostics.DebuggerNonUserCode]");
            Line("    public void InitializeComponent()");
            Line("    {");
            Line("        if (_contentLoaded) return;");
            Line("        _contentLoaded = true;");
            Line("        global::System.Windows.Application.LoadComponent(this, new global::System.Uri("
                 + SymbolDisplay.FormatLiteral(uri, quote: true) + ", global::System.UriKind.Relative));");
            foreach (var field in fields)
                Line($"        this.{field.Name} = ({field.Type})this.FindName(\"{field.Name.TrimStart('@')}\");");
            Line("    }");
            Line("}");
            if (ns != null)
                sb.AppendLine("}");
            return sb.ToString();
        }

        static string HintName(string uri)
        {
            var name = new StringBuilder();
            foreach (char c in uri.TrimStart('/'))
                name.Append(char.IsLetterOrDigit(c) || c == '.' || c == '_' ? c : '_');
            return name + ".g.cs";
        }

        static Location At(AdditionalText file, int line, int column)
        {
            var position = new LinePosition(Math.Max(line - 1, 0), Math.Max(column - 1, 0));
            return Location.Create(file.Path, default(TextSpan), new LinePositionSpan(position, position));
        }
    }
}
