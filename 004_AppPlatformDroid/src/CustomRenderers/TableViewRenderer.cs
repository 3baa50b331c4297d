/*
 * Extends the standard table view renderer for the app's own TableView so that a
 * SeparatorVisibility of None removes the list dividers. This is applied when the element is
 * attached and again whenever that property changes.
 */
using Android.Graphics.Drawables;
using App.Platform.Droid.Utils;
using App.Platform.Forms.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidApplication = Android.App.Application;
using Color = Android.Graphics.Color;
using TableView = App.Platform.Forms.Controls.TableView;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Controls.TableView), typeof(App.Platform.Droid.CustomRenderers.TableViewRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class TableViewRenderer : Xamarin.Forms.Platform.Android.TableViewRenderer
    {
        public TableViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected void SetSeparatorVisibility()
        {
            if (Control == null)
            {
                return;
            }

            // Only None changes the dividers; any other value leaves them as they are.
            if ((this.Element as TableView).SeparatorVisibility == SeparatorVisibility.None)
            {
                // A transparent drawable and a zero height together mean no line is drawn and no
                // gap is left between rows.
                this.Control.Divider = new ColorDrawable(Color.Transparent);
                this.Control.DividerHeight = 0;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TableView> ee)
        {
            base.OnElementChanged(ee);
            this.SetSeparatorVisibility();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == TableView.SeparatorVisibilityProperty.PropertyName)
            {
                this.SetSeparatorVisibility();
            }
        }
    }
}
