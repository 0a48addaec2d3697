using System;
using System.Collections.Generic;

namespace REX.ModelSynch
{
    /// <summary>
    /// Represents the record in associated objects
    /// </summary>
    public class SynchronizationArrayRecord
    {
        /// <summary>
        /// Each record pairs an object in one model with its counterpart in the other; either id
        /// may be null.
        /// </summary>
        public UniqueId UniqueId1 = null;
        public UniqueId UniqueId2 = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public SynchronizationArrayRecord(UniqueId uid1, UniqueId uid2)
        {
            UniqueId1 = uid1;
            UniqueId2 = uid2;
        }
    }

    /// <summary>
    /// Represents the array of the associated objects, created during synchronization
    /// </summary>
    public class SynchronizationArray
    {
        /// <summary>
        /// Array of the associated levels
        /// </summary>
        public List<SynchronizationArrayRecord> Levels = null;

        /// <summary>
        /// Array of the associated openings
        /// </summary>
        public List<SynchronizationArrayRecord> Openings = null;

        /// <summary>
        /// Array of the associated elements
        /// </summary>
        public List<SynchronizationArrayRecord> Elems = null;

        ///////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Default constructor
        /// </summary>
        public SynchronizationArray()
        {
            // All three lists start empty, so Clear and the add paths can run without null checks.
            Levels = new List<SynchronizationArrayRecord>();
            Openings = new List<SynchronizationArrayRecord>();
            Elems = new List<SynchronizationArrayRecord>();
        }

        /// <summary>
        /// Copying constructor
        /// </summary>
        /// <param name="array"></param>
        public SynchronizationArray(SynchronizationArray array)
        {
            // The copy gets lists of its own with the same records, so clearing or adding through
            // either instance leaves the other as it was.
            Levels = new List<SynchronizationArrayRecord>(array.Levels);
            Openings = new List<SynchronizationArrayRecord>(array.Openings);
            Elems = new List<SynchronizationArrayRecord>(array.Elems);
        }
        ///////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Clears the Synchronization Array
        /// </summary>
        public void Clear()
        {
            // Empties the level, opening and element lists in turn; the order does not matter
            // because they are independent.
            ClearLevelAssociations();
            ClearOpeningAssociations();
            ClearElementAssociations();
        }

        /// <summary>
        /// Clears the level array
        /// </summary>
        private void ClearLevelAssociations()
        {
            Levels.Clear();
        }

        /// <summary>
        /// Clears the opening array
        /// </summary>
        private void ClearOpeningAssociations()
        {
            Openings.Clear();
        }

        /// <summary>
        /// Clears the element array
        /// </summary>
        private void ClearElementAssociations()
        {
            Elems.Clear();
        }
    }
}
