/*
 * Renders the shared autocomplete view as an Android AutoCompleteTextView with a white,
 * grey-bordered background and suggestions taken from the element's ItemsSource. SetSource turns
 * ItemsSource into a list of strings, either the strings themselves or each item's DisplayField
 * property, and keeps it so list positions map back to ItemsSource positions. Picking a suggestion
 * writes SelectedIndex and SelectedItem back to the element. Changes to the element's ItemsSource,
 * SelectedIndex, HeightRequest and WidthRequest flow to the native control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(tellaLor.XFAutoComplete), typeof(tellaLor.Droid.XFAutoCompleteRenderer))]

namespace tellaLor.Droid
{
    public class XFAutoCompleteRenderer : ViewRenderer<XFAutoComplete, AutoCompleteTextView>
    {
        /// <summary>
        /// Strings shown in the dropdown, in ItemsSource order; SetIndex and SetSelectedIndex both
        /// index into this list, so it is replaced together with the adapter.
        /// </summary>
        List<string> autoCompleteOptions;
        /// <summary>
        /// Set while SetIndex is updating the element, so a nested call made during that update
        /// does nothing.
        /// </summary>
        private bool IsBusy;

        protected override void OnElementChanged(ElementChangedEventArgs<XFAutoComplete> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (e.OldElement != null)
                {
                    // Unsubscribing stops a replaced element from still driving this renderer.
                    e.OldElement.PropertyChanged -= Element_PropertyChanged;
                }

                // Only the first attachment to a live element builds the control; a re-attach or
                // detach only lets go of the old element.
                if (e.OldElement != null || this.Element == null)
                {
                    return;
                }

                // The native control is created only once per renderer.
                if (Control == null)
                {
                    AutoCompleteTextView autoCompleteTextView = new AutoCompleteTextView(Context);
                    if (!string.IsNullOrEmpty(Element.Title))
                    {
                        autoCompleteTextView.Hint = this.Element.Title;
                    }
                    // Threshold 1 shows suggestions as soon as one character is typed.
                    autoCompleteTextView.Threshold = 1;

                    var shapedrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
                    shapedrawable.Paint.Color = Color.Black.ToAndroid();
                    shapedrawable.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

                    autoCompleteTextView.Background = shapedrawable;

                    //Creating the rectangle shape
                    GradientDrawable gd = new GradientDrawable();
                    // White fill, corner radius 2 and a 2-pixel grey stroke give the field its
                    // boxed look.
                    gd.SetColor(Android.Graphics.Color.White);
                    gd.SetCornerRadius(2);
                    gd.SetStroke(2, Android.Graphics.Color.Gray);

                    //Adding shape to EditText
                    autoCompleteTextView.SetBackground(gd);

                    SetNativeControl(autoCompleteTextView);

                    // Source and selection are applied only after SetNativeControl, since both go
                    // through Control.
                    SetSource();
                    SetSelectedIndex();

                    Element.PropertyChanged += Element_PropertyChanged;
                    Control.ItemClick += Control_ItemClick;
                }
            }
            catch (Exception)
            {
            }
        }

        private void Control_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            SetIndex();
        }

        private void SetIndex()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // After a click the control holds the clicked suggestion's text, so looking it
                    // up in the options list recovers its position.
                    string selectedText = Control.Text;
                    if (string.IsNullOrEmpty(selectedText))
                    {
                        Element.SelectedIndex = -1;
                        Element.SelectedItem = null;
                    }
                    else
                    {
                        // The index is the text's position in the displayed list, which is the
                        // ItemsSource position. If the text matches no option, this gives -1 and
                        // the ItemsSource lookup throws, which resets the selection.
                        int selectedIndex = autoCompleteOptions.IndexOf(selectedText);
                        Element.SelectedIndex = selectedIndex;
                        Element.SelectedItem = Element.ItemsSource[selectedIndex];
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an index outside ItemsSource, clears the selection and
                // releases IsBusy so later clicks still work.
                Element.SelectedIndex = -1;
                Element.SelectedItem = null;
                IsBusy = false;
            }
        }

        private void SetSource()
        {
            // Starts empty, so a null or empty ItemsSource gives an empty adapter and options
            // list.
            List<string> collection = new List<string>();

            if (Element.ItemsSource != null && Element.ItemsSource.Count > 0)
            {
                try
                {
                    if (string.IsNullOrEmpty(Element.DisplayField))
                    {
                        // Without DisplayField, a List<string> is reused as it is. Anything else
                        // is taken as string[], and any other type throws into the fallback below.
                        if (Element.ItemsSource is List<string>)
                        {
                            collection = Element.ItemsSource as List<string>;
                        }
                        else
                        {
                            collection = (Element.ItemsSource as string[]).ToList();
                        }

                    }
                    else
                    {
                        var firstElement = Element.ItemsSource[0];

                        // The property is found once, by exact name, on the first item. A missing
                        // property leaves propertyInfo null, and reading it throws into the
                        // fallback.
                        var propertyInfo = firstElement.GetType().GetProperties().FirstOrDefault(s => s.Name == Element.DisplayField);

                        foreach (var element in Element.ItemsSource)
                        {
                            var text = propertyInfo.GetValue(element);
                            // Items whose display value is null or empty keep their place as empty
                            // text, which no typed text matches, so list positions stay ItemsSource
                            // positions.
                            collection.Add(text?.ToString() ?? string.Empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This fallback gives an empty list unless ItemsSource is a List<string>.
                    collection = Element.ItemsSource as List<string> ?? new List<string>();
                }
            }

            // The list given to the adapter is also stored as autoCompleteOptions, so click
            // lookups match what was displayed.
            var adapter = new ArrayAdapter(Context, Android.Resource.Layout.SimpleDropDownItem1Line, collection);
            Control.Adapter = adapter;
            autoCompleteOptions = collection;
        }
        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    // nameof gives only the bare property name, so Picker's names match the
                    // same-named properties on the element.
                    case nameof(Picker.HeightRequest):
                        // Requests of zero or less, including the unset default of -1, are
                        // ignored.
                        if (Element.HeightRequest > 0)
                        {
                            Control.SetHeight(Convert.ToInt32(Element.HeightRequest));
                        }
                        break;
                    case nameof(Picker.WidthRequest):
                        if (Element.WidthRequest > 0)
                        {
                            Control.SetWidth(Convert.ToInt32(Element.WidthRequest));
                        }
                        break;
                    case nameof(Picker.ItemsSource):
                        SetSource();
                        break;
                    case nameof(Picker.SelectedIndex):
                        SetSelectedIndex();
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void SetSelectedIndex()
        {
            string text = string.Empty;
            try
            {
                // An index of -1 or one past the end throws, which leaves the text empty; with
                // SelectedIndex 2 and options a, b, c, the text is c.
                text = autoCompleteOptions[Element.SelectedIndex];
            }
            catch (Exception ex)
            {

            }

            this.Control.Text = text;
            // Selection at text.Length puts the cursor after the last character.
            this.Control.SetSelection(text.Length);
        }
    }
}
