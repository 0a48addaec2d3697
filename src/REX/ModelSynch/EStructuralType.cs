/*
 * Structural categories of an element; RefBrace passes Brace to its base.
 */
namespace REX.ModelSynch
{
    public enum EStructuralType
    {
        Beam,
        Brace,
        Column,
        Footing,
        NonStructural,
        UnknownFraming
    }
}
