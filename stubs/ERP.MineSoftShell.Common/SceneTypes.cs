// Stand-in for the host shell's scene enums, event args and handler interfaces (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Item codes of node kinds.
    /// </summary>
    public enum ObjectType
    {
        SurveyRoute = 9674
    }

    public enum DisplayModeSubCategories
    {
        Ribs,
        SurveyRoute
    }

    public enum RibBranchTypes
    {
        Living,
        Liquidated
    }

    public class VisualObjectEventArgs : EventArgs
    {
        public VisualObjectEventArgs(IEnumerable<IVisualObject> targetObjects)
        {
            TargetObjects = targetObjects.ToList().AsReadOnly();
        }

        public IEnumerable<IVisualObject> TargetObjects { get; }
    }

    public class SceneReloadedArgs : EventArgs
    {
    }

    public class ShellEventArgs : EventArgs
    {
        public ShellEventArgs(Guid eventId)
        {
            EventId = eventId;
        }

        public Guid EventId { get; }
    }

    /// <summary>
    /// What the host hands the id-update handlers after an object got a new id: the scene's nodes,
    /// and the marks that lost their airway (mark id -> the airway's old id and the segment index).
    /// </summary>
    public class VisualObjectIdUpdateContext
    {
        public VisualObjectIdUpdateContext(Type objectType, Guid oldId, Guid newId, IList<INode> nodes,
            IDictionary<Guid, (Guid ribId, int segmentIndex)> nodeRefMarksWithoutRibs = null)
        {
            ObjectType = objectType;
            OldId = oldId;
            NewId = newId;
            Nodes = nodes;
            NodeRefMarksWithoutRibs = nodeRefMarksWithoutRibs ?? new Dictionary<Guid, (Guid ribId, int segmentIndex)>();
        }

        public Type ObjectType { get; }

        public Guid OldId { get; }

        public Guid NewId { get; }

        public IList<INode> Nodes { get; }

        public IDictionary<Guid, (Guid ribId, int segmentIndex)> NodeRefMarksWithoutRibs { get; }
    }

    public interface IVisualObjectDeleteHandler
    {
        double Priority { get; }
        bool IsForInnerSelection { get; }
        bool IsApplicable(IVisualObject visualObject);
        bool Delete(IVisualObject visualObject);
        void Restore();
        IVisualObjectDeleteHandler CreateNew();
    }

    public interface IDeleteConfirmationHandler
    {
        bool IsApplicableFor(params IVisualObject[] deletedObjects);
        bool ConfirmDeletion();
    }

    public interface IVisualObjectMovementHandler
    {
        double Priority { get; }
        bool IsApplicable(IVisualObject visualObject, Point location);
        bool Move(IVisualObject visualObject, Vector vector, Point newLocation);
        void MoveNext(Vector vector, Point newLocation);
        void Stop();
        void Restore();
        IVisualObjectMovementHandler CreateNew();
    }

    public interface IRibSplitHandler
    {
        void Split(IRib oldRib, IRib newRib);
        void Restore();
        IRibSplitHandler CreateNew();
    }

    public interface IVisualObjectIdUpdateHandler
    {
        void Update(VisualObjectIdUpdateContext context);
    }

    public interface ISearchQuery
    {
        string DisplayName { get; }
        string Description { get; }
        string Category { get; }
        double CategoryOrderIndex { get; }
        IList<ITextSearchable> Search();
    }
}
