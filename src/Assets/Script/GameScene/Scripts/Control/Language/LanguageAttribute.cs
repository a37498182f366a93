/*
 * A Spine inspector attribute whose constructor only copies its four options into the base class
 * fields.
 */
using Spine.Unity;

public class LanguageAttribute : SpineAttributeBase
{
    public LanguageAttribute(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
    {
        this.startsWith = startsWith;
        this.dataField = dataField;
        this.includeNone = includeNone;
        this.fallbackToTextField = fallbackToTextField;
    }
}
