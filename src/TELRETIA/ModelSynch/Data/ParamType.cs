using System;
using Autodesk.TELRETIA.Framework;

namespace TELRETIA.ModelSynch.Data
{
    [Serializable]
    public enum ParamType
    {
        /// <summary>
        /// Kind of value a parameter holds, either a level or an integer.
        /// </summary>
        LEVEL, INT
    };
}
