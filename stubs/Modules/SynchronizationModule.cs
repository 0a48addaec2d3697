// Stand-in for the synchronization modules of the design applications, which can't be had here.
// One source serves every registered module name; its document is a model file, a ReferenceModel
// saved with BinaryFormatter, the format of the manager's file exchange.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using REX.ModelSynch.Model;

#if REX_ModelSynch_Rvt
namespace REX.ModelSynch.Rvt
#elif REX_ModelSynch_Rsa
namespace REX.ModelSynch.Rsa
#elif REX_ModelSynch_AsdSteel
namespace REX.ModelSynch.AsdSteel
#else
namespace REX.ModelSynch.AsdFrm
#endif
{
    /// <summary>
    /// Reads the document into the reference model it is handed and writes back what
    /// synchronization marked: created items get a new id, deleted ones are left out.
    /// </summary>
    public class SynchronizationModule : ISynchronizationModule
    {
#if REX_ModelSynch_Rvt
        private const UidType IdKind = UidType.eUidRevit;
#else
        private const UidType IdKind = UidType.eUidAsd;
#endif
        private string DocumentPath;
        private EnumSynchronizationMode SynMode;

        public int LinkCount { get; set; }

        public bool LoadLink(int idx, ref ISynchronizationLink link)
        {
            return false;
        }

        public bool SaveLink(int idx, ISynchronizationLink link)
        {
            return false;
        }

        /// <summary>
        /// The application object is the path of the document.
        /// </summary>
        public void SetApplicationObject(object app, object cd, object rc)
        {
            DocumentPath = (string)app;
        }

        public bool ActivateUserDocument(string FilePath)
        {
            DocumentPath = FilePath;
            return true;
        }

        public void SetSynchronizationMode(EnumSynchronizationMode SynMode)
        {
            this.SynMode = SynMode;
        }

        public bool ObjectsAllowed()
        {
            return true;
        }

        public bool Close()
        {
            return true;
        }

        /// <summary>
        /// Adds the document's items to the model; a missing document is a new, empty one.
        /// </summary>
        public bool LoadRefModel(ref ReferenceModel model, ISynchronizationProgress Progress, EnumSynchAppType otherAppType)
        {
            ReferenceModel doc = new ReferenceModel();
            if (File.Exists(DocumentPath))
            {
                using (var stream = File.OpenRead(DocumentPath))
                    doc = (ReferenceModel)new BinaryFormatter().Deserialize(stream);
            }

            Progress.SetStage(EnumProgressStage.StageLoadingElements, Items(doc).Count);
            for (int i = 0; i < doc.SizeFloorType(); i++)
                model.Add(doc.GetFloorType(i));
            for (int i = 0; i < doc.SizeWallType(); i++)
                model.Add(doc.GetWallType(i));
            foreach (RefElementBase item in Items(doc))
            {
                Add(model, item);
                Progress.Step();
            }
            return true;
        }

        /// <summary>
        /// Writes the model back to the document as the application would apply the marks.
        /// </summary>
        public bool UpdateRefModel(ref ReferenceModel model, ISynchronizationProgress Progress)
        {
            ReferenceModel doc = new ReferenceModel();
            List<RefElementBase> items = Items(model);
            Progress.SetStage(EnumProgressStage.StageUpdateElements, items.Count);
            for (int i = 0; i < model.SizeFloorType(); i++)
                doc.Add(model.GetFloorType(i));
            for (int i = 0; i < model.SizeWallType(); i++)
                doc.Add(model.GetWallType(i));
            foreach (RefElementBase item in items)
            {
                if (item.Mark4Delete)
                    Report("deleted", item);
                else
                {
                    if (item.Mark4Create)
                    {
                        item.UnId = UniqueId.CreateUniqueId(IdKind, Guid.NewGuid().ToString("N"));
                        Report("created", item);
                    }
                    else if (item.NeedsUpdate())
                        Report("updated", item);
                    item.UpdateReset();
                    Add(doc, item);
                }
                Progress.Step();
            }

            using (var stream = File.Create(DocumentPath))
                new BinaryFormatter().Serialize(stream, doc);
            return true;
        }

        private static List<RefElementBase> Items(ReferenceModel model)
        {
            var items = new List<RefElementBase>();
            items.AddRange(model.LevelArr);
            for (int i = 0; i < model.SizeFamInst(); i++)
                items.Add(model.GetFamInstance(i));
            for (int i = 0; i < model.SizeFloor(); i++)
                items.Add(model.GetFloor(i));
            for (int i = 0; i < model.SizeWall(); i++)
                items.Add(model.GetWall(i));
            for (int i = 0; i < model.SizeOpenings(); i++)
                items.Add(model.GetOpening(i));
            for (int i = 0; i < model.SizeGroups(); i++)
                items.Add(model.GetGroup(i));
            return items;
        }

        private static void Add(ReferenceModel model, RefElementBase item)
        {
            if (item is RefLevel) model.Add((RefLevel)item);
            else if (item is RefFamilyInstance) model.Add((RefFamilyInstance)item);
            else if (item is RefFloor) model.Add((RefFloor)item);
            else if (item is RefWall) model.Add((RefWall)item);
            else if (item is RefOpening) model.Add((RefOpening)item);
            else model.Add((RefGroup)item);
        }

        private static void Report(string done, RefElementBase item)
        {
            Console.WriteLine("{0}: {1} {2} {3}", typeof(SynchronizationModule).Namespace, done,
                item.GetType().Name, item.UnId == null ? "" : item.UnId.AsString());
        }
    }
}
