using System;
using System.Collections.Generic;

namespace REX.ModelSynch
{
    /// <summary>
    /// Base display filter class. It is used in compare view to filter items
    /// for display. 
    /// </summary>
    class CmpDisplayFilter
    {
        /// <summary>
        /// Check an item against filter
        /// </summary>
        /// <param name="pair">Item to check</param>
        /// <returns>Indication that item is accepted to display</returns>
        internal virtual bool Accept(CmpItemPair pair)
        {
            // The base filter accepts every pair, so a display that uses it shows all items.
            return true;
        }
    }


    /// <summary>
    /// Standard display filter for compare form
    /// </summary>
    class CmpDisplayFilterStd : CmpDisplayFilter
    {
        /// <summary>
        /// Holds the change states that are shown. A pair is visible exactly when its State is in
        /// this list.
        /// </summary>
        List<EnumChangeState> StateList = null;
        

        /// <summary>
        /// Filter constructor
        /// </summary>
        public CmpDisplayFilterStd()
        {
            StateList = new List<EnumChangeState>();
            // A new filter starts with every EnumChangeState value enabled, so nothing is hidden
            // until states are switched off.
            foreach (EnumChangeState state in Enum.GetValues(typeof(EnumChangeState)))
            {
                StateList.Add(state);
            }
        }
        

        /// <summary>
        /// Reset filter so that no change state is accepted
        /// </summary>
        internal void Reset()
        {
            // After Reset, Accept returns false for every pair until states are added again with
            // UpdateFilter.
            StateList.Clear();
        }


        /// <summary>
        /// Check an item against filter
        /// </summary>
        /// <param name="pair">Item to check</param>
        /// <returns>Indication that item is accepted to display</returns>
        internal override bool Accept(CmpItemPair pair)
        {
            if (StateList.Contains(pair.State))
                return true;
            else
                return false;
        }


        /// <summary>
        /// Update a single filter item
        /// </summary>
        /// <param name="state">Filter state to change</param>
        /// <param name="bOn">Turn on indication</param>
        internal void UpdateFilter(EnumChangeState state, bool bOn)
        {
            if (bOn)
            {
                // The Contains checks keep each state in the list at most once. Turning a state on
                // twice, or off when it is already off, changes nothing.
                if (!StateList.Contains(state))
                    StateList.Add(state);
            }
            else
            {
                if (StateList.Contains(state))
                    StateList.Remove(state);
            }
        }


        /// <summary>
        /// Get the list of change states accepted by the filter.
        /// </summary>
        /// <returns>Accepted change states</returns>
        internal List<EnumChangeState> GetStdFilterStateList()
        {
            // The caller receives the filter's own list rather than a copy, so adding or removing
            // entries changes what the filter accepts.
            return StateList;
        }
    }


    /// <summary>
    /// Extended display filter for compare form
    /// </summary>
    class CmpDisplayFilterExt : CmpDisplayFilter
    {
        /// <summary>
        /// Filter constructor
        /// </summary>
        public CmpDisplayFilterExt()
        {
        }
    }
}
