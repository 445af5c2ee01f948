// Stand-in for Android's views, widgets and drawing (Mono.Android): plain holders of what the app sets,
// drawing nothing. Toast.Show prints its text; Button.PerformClick and
// AutoCompleteTextView.PickSuggestion play a user's tap.
using System;
using System.Collections;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleDropDownItem1Line = 17367050;
        }
    }
}

namespace Android.Views
{
    public enum WindowFeatures { NoTitle = 1 }

    public class Window
    {
        /// <summary>
        /// Always true here; Android throws if a feature is requested after content is added.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
    }

    public class View
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public Drawable Background { get; set; }

        public void SetBackground(Drawable background) => Background = background;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Console.WriteLine("Toast: " + text);
    }

    public class TextView : Views.View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public string Hint { get; set; }
        /// <summary>
        /// Sizes are dropped; nothing is measured or drawn.
        /// </summary>
        public void SetHeight(int pixels) { }
        public void SetWidth(int pixels) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public event EventHandler Click;

        public bool PerformClick()
        {
            AndroidEnvironment.OnUiThread(() => Click?.Invoke(this, EventArgs.Empty));
            return true;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public int SelectionStart { get; private set; }

        /// <summary>
        /// There is no range check here; Android's EditText throws IndexOutOfBoundsException for an
        /// index past the text.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }

        /// <summary>
        /// Threshold is only stored; this stub never filters or offers suggestions as the user
        /// types.
        /// </summary>
        public int Threshold { get; set; }
        public ArrayAdapter Adapter { get; set; }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        /// <summary>The user's tap on a suggestion: the box takes its text, then ItemClick is raised.</summary>
        public void PickSuggestion(int position) => AndroidEnvironment.OnUiThread(() =>
        {
            Text = Adapter.GetItem(position).ToString();
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(position));
        });
    }

    public class AdapterView
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) => Position = position;

            public int Position { get; }
        }
    }

    public class ArrayAdapter
    {
        readonly IList objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects) => this.objects = objects;

        public int Count => objects.Count;

        public object GetItem(int position) => objects[position];
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(byte R, byte G, byte B, byte A)
    {
        public static Color White => new Color(255, 255, 255, 255);
        public static Color Gray => new Color(136, 136, 136, 255);
    }

    public class Paint
    {
        public enum Style { Fill, Stroke, FillAndStroke }

        public Color Color { get; set; }

        public void SetStyle(Style style) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape shape) { }

        public Paint Paint { get; } = new Paint();
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(Color color) { }
        public void SetCornerRadius(float radius) { }
        public void SetStroke(int width, Color color) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape { }

    public class RectShape : Shape { }
}
