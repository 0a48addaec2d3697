/*
 * Declares an empty CmpItem class and CmpSimpleChange, which pairs an attribute type with a change
 * state; the constructor sets both once and they are exposed only through getters.
 */
using System;

namespace REX.ModelSynch
{
    class CmpItem
    {
    }

    class CmpSimpleChange
    {
        private EnumAttributeType ChType;
        private EnumChangeState ChState;

        internal CmpSimpleChange(EnumAttributeType t, EnumChangeState s) {
            this.ChType = t; this.ChState = s;
        }

        internal EnumAttributeType Type {
            get {
                return this.ChType;
            }
        }

        internal EnumChangeState State
        {
            get
            {
                return this.ChState;
            }
        }
    }

}
