/*
 * Drives XFAutoComplete through the renderer that Forms makes for it and checks the native
 * AutoCompleteTextView both ways: picking a suggestion sets the box's SelectedIndex and
 * SelectedItem, and changes to SelectedIndex, DisplayField or ItemsSource made from code show up
 * in the control's text and suggestions. xUnit builds a new instance per test, so each test gets
 * its own host start and box.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using tellaLor.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace tellaLor.Tests
{
    public class AutoCompleteTests
    {
        public class Material
        {
            public string Name { get; set; }
        }

        readonly List<Material> items = new[] { "Bolt", "Nut", "Washer" }.Select(name => new Material { Name = name }).ToList();
        readonly XFAutoComplete box;
        readonly AutoCompleteTextView control;

        public AutoCompleteTests()
        {
            Host.Start();
            box = new XFAutoComplete { Title = "Material", DisplayField = "Name", ItemsSource = items };
            // Asserting the type also proves that the ExportRenderer registrations read at
            // Forms.Init map XFAutoComplete to this renderer.
            var renderer = Assert.IsType<XFAutoCompleteRenderer>(Platform.CreateRendererWithContext(box, Host.Current));
            control = renderer.Control;
        }

        IEnumerable<object> Suggestions => Enumerable.Range(0, control.Adapter.Count).Select(control.Adapter.GetItem);

        [Fact]
        public void PickingASuggestionSelectsItsItem()
        {
            Assert.Equal(("Material", 1), (control.Hint, control.Threshold));
            Assert.Equal(new[] { "Bolt", "Nut", "Washer" }, Suggestions);

            control.PickSuggestion(1);

            Assert.Equal("Nut", control.Text);
            Assert.Equal(1, box.SelectedIndex);
            Assert.Same(items[1], box.SelectedItem);
        }

        [Fact]
        public void ChangesFromCodeUpdateTheBox()
        {
            box.SelectedIndex = 2;
            // SelectionStart 6 is the length of "Washer", so the cursor is expected at the end of
            // the text.
            Assert.Equal(("Washer", 6), (control.Text, control.SelectionStart));

            box.DisplayField = null;
            box.ItemsSource = new List<string> { "Gear", "Axle" };
            Assert.Equal(new[] { "Gear", "Axle" }, Suggestions);
        }

        [Fact]
        public void ItemsWithoutDisplayText()
        {
            box.ItemsSource = new List<Material> { new Material(), items[1] };
            // IndexOf gives 1 if the nameless item still gets a suggestion and 0 if it is left
            // out; either way the pick must map back to the second item of the source.
            control.PickSuggestion(Suggestions.ToList().IndexOf("Nut"));
            Assert.Equal(1, box.SelectedIndex);
            Assert.Same(items[1], box.SelectedItem);

            box.DisplayField = "Code";
            box.ItemsSource = items.ToList();
            Assert.Empty(Suggestions);
        }
    }
}
