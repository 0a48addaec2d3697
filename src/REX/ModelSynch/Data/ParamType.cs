/*
 * Two parameter kinds, LEVEL and INT, marked serializable.
 */
using System;
using Autodesk.REX.Framework;

namespace REX.ModelSynch.Data
{
    [Serializable]
    public enum ParamType
    {
        LEVEL, INT
    };
}
