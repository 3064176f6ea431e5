// The host example: it plays Revit's part for the add-ins of a .addin manifest, and no more (see README).
// It starts each application with the stand-in UIControlledApplication and prints the ribbon it built; given a
// command class and a model file, it opens the model as the stand-in document, runs the command as Revit would
// and prints what the command changed; then it shuts the applications down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;

namespace GarveDex.Host
{
    public static class Program
    {
        /// <summary>
        /// Takes either the manifest alone or the manifest with a command and a model. Any other
        /// argument count prints usage and returns 2; otherwise it returns 0, even when an add-in
        /// failed.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: GarveDex.Host.exe <manifest.addin> [<command class> <model.json>]");
                return 2;
            }
            var manifest = Path.GetFullPath(args[0]);
            // As Revit does, an add-in's own references are found beside it.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                // Maps a requested name such as "Foo, Version=…" to Foo.dll in the manifest's
                // folder, and returns null when there is no such file.
                var path = Path.Combine(Path.GetDirectoryName(manifest), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            // One ControlledApplication is shared by every add-in; each one gets its own
            // UIControlledApplication carrying its AddInId.
            var controlledApplication = new ControlledApplication();
            var started = new List<(IExternalApplication Application, UIControlledApplication UIApplication)>();
            var assemblies = new List<Assembly>();
            // Only AddIn entries whose Type is "Application" are started; command entries are not
            // loaded here.
            foreach (var addIn in XDocument.Load(manifest).Root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
            {
                var className = (string)addIn.Element("FullClassName");
                var uiControlled = new UIControlledApplication(controlledApplication, new AddInId(new Guid((string)addIn.Element("AddInId"))));
                Console.WriteLine($"{(string)addIn.Element("Name")}: {className}");
                try
                {
                    // The Assembly path is taken relative to the manifest's folder.
                    var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
                    assemblies.Add(assembly);
                    // Passing true makes a missing class throw, so it is reported by the catch
                    // below instead of giving a null type.
                    var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType(className, true));
                    var result = application.OnStartup(uiControlled);
                    Console.WriteLine("  OnStartup: " + result);
                    // An application whose start failed is not loaded, so it is not shut down either.
                    if (result != Result.Failed)
                        started.Add((application, uiControlled));
                }
                catch (Exception e)
                {
                    Console.WriteLine("  failed: " + Describe(e));
                }
                // Runs even when start-up failed, so whatever ribbon the add-in built before
                // failing is still shown. The list holds every assembly loaded so far, so a button
                // may name a class in an earlier add-in's assembly.
                PrintRibbon(uiControlled, assemblies);
            }
            // Several add-ins may name the same assembly, so duplicates are dropped before the
            // command search.
            if (args.Length == 3)
                RunCommand(args[1], args[2], assemblies.Distinct().ToList());
            // Applications are shut down in the order they started, after any command run.
            foreach (var (application, uiControlled) in started)
                Console.WriteLine($"{application.GetType().FullName}.OnShutdown: {application.OnShutdown(uiControlled)}");
            return 0;
        }

        static void PrintRibbon(UIControlledApplication application, List<Assembly> assemblies)
        {
            foreach (var tab in application.GetRibbonTabs())
            {
                Console.WriteLine($"  tab \"{tab}\"");
                foreach (var panel in application.GetRibbonPanels(tab))
                {
                    Console.WriteLine($"    panel \"{panel.Name}\"");
                    foreach (var item in panel.GetItems())
                        PrintItem(item, "      ", assemblies);
                }
            }
        }

        static void PrintItem(RibbonItem item, string indent, List<Assembly> assemblies)
        {
            // Falls back to Name when there is no ItemText, and flattens line breaks so each item
            // prints on one line.
            var text = (item.ItemText ?? item.Name).Replace("\r", "").Replace("\n", " ");
            var command = "";
            if (item is PushButton button)
                command = " -> " + button.ClassName + (assemblies.Any(a => a.GetType(button.ClassName) != null) ? "" : " (no such class)");
            Console.WriteLine($"{indent}{item.ItemType} \"{text}\"{command}{(item.Enabled ? "" : " (disabled)")}");
            // Pulldown children print recursively, two spaces deeper.
            if (item is PulldownButton pulldown)
                foreach (var sub in pulldown.GetItems())
                    PrintItem(sub, indent + "  ", assemblies);
        }

        static void RunCommand(string commandName, string modelFile, List<Assembly> assemblies)
        {
            // Revit names a command by its full class name; the example takes the short name too.
            var commandType = assemblies.Select(a => a.GetType(commandName)).FirstOrDefault(t => t != null)
                ?? assemblies.SelectMany(LoadableTypes).FirstOrDefault(t => t.Name == commandName && typeof(IExternalCommand).IsAssignableFrom(t));
            if (commandType == null)
            {
                Console.WriteLine($"No command class {commandName} in the add-ins' assemblies.");
                return;
            }
            var uiApplication = new UIApplication(new Application());
            var uiDocument = Open(modelFile, uiApplication.Application);
            // The active document is set before Execute, so the command sees it through
            // ExternalCommandData.
            uiApplication.ActiveUIDocument = uiDocument;
            var document = uiDocument.Document;
            Console.WriteLine($"Command {commandType.FullName} on {document.Title}");
            var message = "";
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(commandType);
                // The message is passed by reference and printed afterwards; the element set is
                // empty.
                var result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
                Console.WriteLine("  Execute: " + result);
                ExternalEvent.ExecuteRaised(uiApplication);
            }
            catch (Exception e)
            {
                Console.WriteLine("  Execute threw " + Describe(e));
            }
            // The message is printed even when Execute threw.
            Console.WriteLine("  message: " + message);
            if (uiApplication.PostedCommand != null)
                Console.WriteLine("  posted: " + uiApplication.PostedCommand.Name);
            // Added and modified elements are printed in detail, while deleted ones are printed as
            // ids only.
            PrintChanges("added", document.AddedElementIds, document);
            PrintChanges("modified", document.ModifiedElementIds, document);
            Console.WriteLine("  deleted: " + string.Join(", ", document.DeletedElementIds.Select(id => id.ToString())));
            Console.WriteLine("  selection: " + string.Join(", ", uiDocument.Selection.GetElementIds().Select(id => id.ToString())));
        }

        // Without WPF (Mono) the screens' types don't load; the commands do.
        static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                // If some types fail to load, ReflectionTypeLoadException lists them as null.
                // Dropping those keeps the short-name search working over the types that did load.
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        static void PrintChanges(string what, ICollection<ElementId> ids, Document document)
        {
            // The count covers every id, but a line is printed only for ids the document resolves,
            // so there can be fewer lines than the count.
            Console.WriteLine($"  {what}: {ids.Count}");
            foreach (var element in ids.Select(document.GetElement).Where(e => e != null))
                Console.WriteLine($"    {element.Id} {element.GetType().Name} {element.Category?.Name} \"{element.Name}\"");
        }

        /// <summary>
        /// Opens a model file (JSON) as the stand-in document: its elements (each with its id, a class, category, level,
        /// type, name, location, parameters and settable properties of the stand-in class), the active view, the
        /// selection, the picks the run makes and the answers it gives to dialogs.
        /// </summary>
        public static UIDocument Open(string modelFile, Application application)
        {
            var model = JObject.Parse(File.ReadAllText(modelFile));
            // The title falls back to the file name without its extension, so "model.json" gives
            // "model".
            var document = new Document((string)model["title"] ?? Path.GetFileNameWithoutExtension(modelFile), Path.GetFullPath(modelFile)) { Application = application };
            ElementId Id(JToken id) => new ElementId((long)id);
            // Type ids are set in a second pass after every element is added, so an element may
            // name a type element that appears later in the file.
            var types = new Dictionary<Element, JToken>();
            foreach (var item in model["elements"] ?? new JArray())
            {
                // The class is matched by short name among Element-derived types of the API
                // assembly; First throws if none matches.
                var type = typeof(Element).Assembly.GetTypes().First(t => t.Name == (string)item["class"] && typeof(Element).IsAssignableFrom(t));
                // Passing true allows a non-public parameterless constructor.
                var element = (Element)Activator.CreateInstance(type, true);
                if (item["name"] != null)
                    element.Name = (string)item["name"];
                if (item["level"] != null)
                    element.LevelId = Id(item["level"]);
                if (item["category"] != null)
                    element.Category = Category.GetCategory(document, (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)item["category"]));
                if (item["location"]?["point"] is JArray point)
                    element.Location = new LocationPoint(Xyz(point));
                // When both a point and a curve are given, the curve wins because it is set last;
                // a curve needs two points.
                if (item["location"]?["curve"] is JArray curve)
                    element.Location = new LocationCurve(Line.CreateBound(Xyz(curve[0]), Xyz(curve[1])));
                foreach (var parameter in (item["parameters"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    element.AddParameter(Parameter(parameter));
                foreach (var property in (item["properties"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    type.GetProperty(property.Name).SetValue(element, property.Value.ToObject(type.GetProperty(property.Name).PropertyType));
                document.Add(element, Id(item["id"]));
                types[element] = item["type"];
            }
            foreach (var pair in types.Where(p => p.Value != null))
                pair.Key.SetTypeId(Id(pair.Value));
            var uiDocument = new UIDocument(document);
            if (model["activeView"] != null)
                uiDocument.ActiveView = (View)document.GetElement(Id(model["activeView"]));
            // An absent selection gives an empty one.
            uiDocument.Selection.SetElementIds((model["selection"] ?? new JArray()).Select(Id).ToList());
            foreach (var pick in model["picks"] ?? new JArray())
                uiDocument.Selection.AddPick(pick["point"] is JArray point ? Xyz(point) : null, (pick["elements"] ?? new JArray()).Select(Id).ToArray());
            foreach (var answer in model["dialogAnswers"] ?? new JArray())
                TaskDialog.Answers.Enqueue((TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), (string)answer));
            return uiDocument;
        }

        /// <summary>
        /// Expects an array of x, y and z.
        /// </summary>
        static XYZ Xyz(JToken p) => new XYZ((double)p[0], (double)p[1], (double)p[2]);

        // A built-in parameter by its enum name, else a parameter of that name; its storage follows the JSON value
        // (an element id is given as {"id": n}).
        static Parameter Parameter(JProperty p)
        {
            // For example, {"id": 5} gives ElementId 5, "A1" gives String, 3 gives Integer, and
            // 2.5 gives Double.
            var storage = p.Value is JObject ? StorageType.ElementId : p.Value.Type == JTokenType.String ? StorageType.String : p.Value.Type == JTokenType.Integer ? StorageType.Integer : StorageType.Double;
            var value = p.Value is JObject id ? new ElementId((long)id["id"]) : storage == StorageType.String ? (object)(string)p.Value : storage == StorageType.Integer ? (object)(int)p.Value : (double)p.Value;
            // Enum.TryParse also accepts a numeric name, which is then taken as a built-in
            // parameter value.
            return Enum.TryParse(p.Name, out BuiltInParameter builtIn)
                ? new Parameter(builtIn, storage, value)
                : new Parameter(new InternalDefinition(p.Name), storage, value);
        }

        static string Describe(Exception e)
        {
            // Strips reflection's wrappers, so the line names the exception the add-in threw, as
            // "Full.TypeName: message".
            while (e is TargetInvocationException || e is TypeInitializationException && e.InnerException != null)
                e = e.InnerException;
            return e.GetType().FullName + ": " + e.Message;
        }
    }
}
