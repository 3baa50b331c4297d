/*
 * Draws background images for Xamarin.Forms views from attached properties, rendering SVG files or
 * resources to bytes through an ISvgImageProvider resolved from the container. Changing the tint
 * or the background image path calls UpdateLayout, which reads all five properties together, so
 * aspect, padding and nine-patch sides take effect only on one of those changes. Layout waits
 * until the view has a positive size, either requested or actual, subscribing to SizeChanged and
 * unsubscribing once it succeeds. Rendered bytes are handed to the IBackground image renderer
 * after its native renderer exists, on the main thread; plain Image and ImageButton controls can
 * instead get an ImageSource.
 */
using System;
using System.IO;

namespace App.Platform.Forms
{
	using App.Platform.Forms.FSS;
	using App.Platform.Forms.FSS.Renderers;
	using App.Platform.Ioc;
	using App.Platform.Utils;

	using Xamarin.Forms;

	public class AppLayout
	{
		public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(AppLayout), default(Color), BindingMode.OneWay, propertyChanged: TintColorPropertyChanged);

		public static Color GetTintColor(BindableObject view) => (Color) view.GetValue(TintColorProperty);

		public static void SetTintColor(BindableObject view, Object value) => view.SetValue(TintColorProperty, value);

		private static void TintColorPropertyChanged(BindableObject bindable, Object oldValue, Object newValue)
		{
			if (!(bindable is View control))
			{
				return;
			}

			UpdateLayout(control);
		}

		public static readonly BindableProperty AspectImageProperty = BindableProperty.Create("AspectImage", typeof(Aspect), typeof(AppLayout), defaultValue: Aspect.AspectFit);

		public static Aspect GetAspectImage(BindableObject view) => (Aspect) view.GetValue(AspectImageProperty);

		public static void SetAspectImage(BindableObject view, Aspect? value) => view.SetValue(AspectImageProperty, value);

		public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(AppLayout));

		public static Thickness GetPadding(BindableObject view) => (Thickness) view.GetValue(PaddingProperty);

		public static void SetPadding(BindableObject view, Thickness? value) => view.SetValue(PaddingProperty, value);

		public static readonly BindableProperty NinePatchSidesProperty = BindableProperty.Create("NinePatchSides", typeof(Thickness), typeof(AppLayout));

		public static Thickness GetNinePatchSides(BindableObject view) => (Thickness) view.GetValue(NinePatchSidesProperty);

		public static void SetNinePatchSides(BindableObject view, Thickness? value) => view.SetValue(NinePatchSidesProperty, value);

		public static readonly BindableProperty BackgroundImageProperty = BindableProperty.CreateAttached("BackgroundImage", typeof(String), typeof(VisualElement), null, propertyChanged: BackgroundImagePropertyChanged);

		public static String GetBackgroundImage(BindableObject view) => (String) view.GetValue(BackgroundImageProperty);

		public static void SetBackgroundImage(BindableObject view, String value) => view.SetValue(BackgroundImageProperty, value);

		private static void BackgroundImagePropertyChanged(BindableObject bindable, Object oldValue, Object newValue)
		{
			if (!(bindable is View control))
			{
				return;
			}

			// A negative request means none was set, so the current laid-out size is used instead;
			// for example WidthRequest -1 with Width 120 gives 120.
			var width = control.WidthRequest < 0 ? control.Width : control.WidthRequest;
			var height = control.HeightRequest < 0 ? control.Height : control.HeightRequest;
			if (width > 0 && height > 0)
			{
				UpdateLayout(control);
			}
			else
			{
				// The view has no usable size yet, so layout is deferred until it is sized;
				// UpdateLayout removes this handler once it gets past its size check.
				control.SizeChanged += Control_SizeChanged;
			}
		}

		private static void Control_SizeChanged(Object sender, EventArgs e) => UpdateLayout((View) sender);

		private static void UpdateLayout(View control)
		{
			var width = control.WidthRequest < 0 ? control.Width : control.WidthRequest;
			var height = control.HeightRequest < 0 ? control.Height : control.HeightRequest;

			if (width <= 0 || height <= 0)
			{
				return;
			}

			// Detach before rendering so later resizes do not render the background again.
			control.SizeChanged -= Control_SizeChanged;

			var background = GetBackgroundImage(control);
			var tintColor = GetTintColor(control);
			var aspectImage = GetAspectImage(control);
			var size = new Size(width, height);
			var ninePatchSides = GetNinePatchSides(control);
			var padding = GetPadding(control);
			Color? parsedTintColor = tintColor;
			// A fully transparent tint is passed to the renderer as no tint at all.
			if (tintColor.A == 0)
			{
				parsedTintColor = null;
			}

			// The path string converts implicitly to an ImageSource; Image and ImageButton fall
			// back to it when no bytes were rendered.
			ImageSource source = background;
			Object imageBytes = null;
			// Image elements can show SVG bytes as a stream source, and non-SVG paths are first
			// loaded as a resource and then sent to the same renderer.
			if (control is IImageElement)
			{
				if (String.IsNullOrEmpty(background))
				{
					// An empty path clears any background previously applied to the native
					// element.
					Resolver.Resolve<ImageProperty<IBackground>>().Reset(control);
					return;
				}

				// Any path containing ".svg" counts as SVG, not just ones ending in it.
				if (background.Contains(".svg"))
				{
					imageBytes = Resolver.Resolve<ISvgImageProvider>().Render(background, aspectImage, size, padding, ninePatchSides, parsedTintColor);
					if (imageBytes!=null)
					{
						source = ImageSource.FromStream(() => new MemoryStream((Byte[]) imageBytes));
					}
				}
				else
				{
					var resource = Resolver.Resolve<IFileUtils>().GetResource(background);
					if (resource != null)
					{
						imageBytes = Resolver.Resolve<ISvgImageProvider>().Render(resource, aspectImage, size, padding, ninePatchSides, parsedTintColor);
					}
				}
			}
			else
			{
				// Views that are not image elements only get SVG backgrounds; other paths render
				// nothing, and the default switch branch then leaves the view unchanged.
				if (String.IsNullOrEmpty(background))
				{
					Resolver.Resolve<ImageProperty<IBackground>>().Reset(control);
					return;
				}

				if (background.Contains(".svg"))
				{
					imageBytes = Resolver.Resolve<ISvgImageProvider>().Render(background, aspectImage, size, padding, ninePatchSides, parsedTintColor);
				}
			}

			// Rendered bytes take priority; only Image and ImageButton can use the path source
			// when rendering produced nothing.
			switch (control)
			{
				case Image image:
					if (imageBytes != null)
					{
						SetImageToControl(control, imageBytes);
					}
					else
					{
						image.Source = source;
					}

					break;
				case ImageButton imageButton:
					if (imageBytes != null)
					{
						SetImageToControl(control, imageBytes);
					}
					else
					{
						imageButton.Source = source;
					}

					break;
				default:
					if (imageBytes != null)
					{
						SetImageToControl(control, imageBytes);
					}
					break;
			}
		}

		private static void SetImageToControl(VisualElement control, Object imageBytes)
		{
			// The native element may not exist yet, so the bytes are applied only after
			// WaitRenderer's task finishes, and then marshalled to the UI thread.
			var renderer = Resolver.Resolve<ImageProperty<IBackground>>();
			renderer
					.WaitRenderer(control)
					.ContinueWith(t =>
						{
							Device.BeginInvokeOnMainThread(() => renderer.SetImageToNativeElement(control, imageBytes));
						});
		}
	}
}
