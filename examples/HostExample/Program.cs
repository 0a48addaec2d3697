using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.REX.Framework;
using REX.ModelSynch;

namespace HostExample
{
    /// <summary>
    /// Does the host extension's part: proxies for both applications, a link kept in a text file,
    /// then Setup, LoadLink and Run.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: base document, target document, link file, [base type] [target type] [debug].
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: HostExample.exe BASE-DOC TARGET-DOC LINK-FILE [BASE-TYPE] [TARGET-TYPE] [debug]");
                return 2;
            }
            var baseType = args.Length > 3 ? (EnumSynchAppType)Enum.Parse(typeof(EnumSynchAppType), args[3]) : EnumSynchAppType.eRevit;
            var targetType = args.Length > 4 ? (EnumSynchAppType)Enum.Parse(typeof(EnumSynchAppType), args[4]) : EnumSynchAppType.eRobot;

            var manager = new SynchronizationManager(new LinkFileSerializer(args[2]));
            manager.bDebugMode = args.Length > 5 && args[5] == "debug";
            manager.SetBaseApplicationObject(new AppProxy(args[0]));
            manager.SetTargetApplicationObject(new AppProxy(args[1]));
            manager.SetExtensionProxy(new ExtensionProxy());

            if (!manager.Setup(baseType, targetType, null, null))
            {
                Console.WriteLine("Setup cancelled");
                return 1;
            }
            manager.LoadLink(baseType, targetType);
            bool result = manager.Run(null, new ConsoleProgress { Header = "Synchronization" });
            Console.WriteLine("Run returned " + result);
            return result ? 0 : 1;
        }
    }

    /// <summary>
    /// Application proxy whose application object is the path of its document.
    /// </summary>
    public class AppProxy : IAppProxy
    {
        private string DocumentPath;

        public AppProxy(string documentPath)
        {
            DocumentPath = documentPath;
        }

        public object GetApplicationObject()
        {
            return DocumentPath;
        }

        public object GetRexContext()
        {
            return null;
        }

        public List<string> GetDocumentsPaths()
        {
            return new List<string> { DocumentPath };
        }

        public bool Open(string NewDocFullName)
        {
            DocumentPath = NewDocFullName;
            return true;
        }
    }

    /// <summary>
    /// Help and About of the host extension.
    /// </summary>
    public class ExtensionProxy : IExtensionProxy
    {
        public void OnHelp()
        {
            Console.WriteLine("Help");
        }

        public void OnAbout()
        {
            Console.WriteLine("About");
        }
    }

    /// <summary>
    /// Keeps the link's records of id pairs in a text file, one record a line:
    /// list, type and text of the first id, type and text of the second.
    /// </summary>
    public class LinkFileSerializer : ISynchLinkSerializer
    {
        private string FilePath;

        public LinkFileSerializer(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Leaves the default link alone when the file does not exist.
        /// </summary>
        public void LoadSynchLink(ref SynLink link)
        {
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('\t');
                var record = new SynchronizationArrayRecord(
                    UniqueId.CreateUniqueId((UidType)Enum.Parse(typeof(UidType), f[1]), f[2]),
                    UniqueId.CreateUniqueId((UidType)Enum.Parse(typeof(UidType), f[3]), f[4]));
                Records(link.SynArray, f[0]).Add(record);
            }
        }

        public void SaveSynchLink(SynLink link)
        {
            var lines = new List<string>();
            foreach (string list in new[] { "Levels", "Openings", "Elems" })
            {
                foreach (SynchronizationArrayRecord r in Records(link.SynArray, list))
                    lines.Add(string.Join("\t", list, r.UniqueId1.Type(), r.UniqueId1.AsString(), r.UniqueId2.Type(), r.UniqueId2.AsString()));
            }
            File.WriteAllLines(FilePath, lines);
        }

        private static List<SynchronizationArrayRecord> Records(SynchronizationArray array, string list)
        {
            if (list == "Levels") return array.Levels;
            if (list == "Openings") return array.Openings;
            return array.Elems;
        }
    }
}
