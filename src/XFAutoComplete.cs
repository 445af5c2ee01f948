using Xamarin.Forms;

namespace tellaLor
{
    /// <summary>
    /// A picker drawn as a box that suggests its items as the user types. DisplayField names the property
    /// shown for items that are not strings.
    /// </summary>
    public class XFAutoComplete : Picker
    {
        public string DisplayField { get; set; }
    }
}
