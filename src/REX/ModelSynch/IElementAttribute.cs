/*
 * Contract for element attributes that can render themselves as text.
 */
namespace REX.ModelSynch
{
    public interface IElementAttribute { string ToText(); };
}
