// Stand-in for Odin Inspector (Sirenix.OdinInspector): editor attributes that do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small
    }

    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    public sealed class TitleGroupAttribute : Attribute
    {
        public TitleGroupAttribute(string title)
        {
        }
    }

    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes buttonSize)
        {
        }
    }

    public sealed class DisableInEditorModeAttribute : Attribute
    {
    }

    public sealed class DisableInPlayModeAttribute : Attribute
    {
    }

    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue)
        {
        }
    }
}
