/*
 * Draws one image per item of ItemsSource in a horizontally centred StackLayout. The image at
 * Position uses SelectedIndicator and the others UnselectedIndicator. Every bindable property is
 * made through Create, which hooks the same Refresh, so a change to any of them rebuilds all
 * images from scratch.
 */
using System.Collections;
using Xamarin.Forms;

namespace ValtaRen.Core.Helpers
{
    /// <summary>
    /// A centred row of dots, one per item of ItemsSource; the dot at Position shows SelectedIndicator.
    /// </summary>
    public class CarouselIndicators : ContentView
    {
        public static readonly BindableProperty PositionProperty = Create(nameof(Position), typeof(int), 0);
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable), null);
        public static readonly BindableProperty SelectedIndicatorProperty = Create(nameof(SelectedIndicator), typeof(string), null);
        public static readonly BindableProperty UnselectedIndicatorProperty = Create(nameof(UnselectedIndicator), typeof(string), null);
        public static readonly BindableProperty IndicatorWidthProperty = Create(nameof(IndicatorWidth), typeof(double), 0.0);
        public static readonly BindableProperty IndicatorHeightProperty = Create(nameof(IndicatorHeight), typeof(double), 0.0);

        /// <summary>
        /// Set as Content once in the constructor and only refilled by Refresh afterwards.
        /// </summary>
        readonly StackLayout indicators = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };

        public CarouselIndicators()
        {
            Content = indicators;
        }

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string SelectedIndicator { get => (string)GetValue(SelectedIndicatorProperty); set => SetValue(SelectedIndicatorProperty, value); }
        public string UnselectedIndicator { get => (string)GetValue(UnselectedIndicatorProperty); set => SetValue(UnselectedIndicatorProperty, value); }
        public double IndicatorWidth { get => (double)GetValue(IndicatorWidthProperty); set => SetValue(IndicatorWidthProperty, value); }
        public double IndicatorHeight { get => (double)GetValue(IndicatorHeightProperty); set => SetValue(IndicatorHeightProperty, value); }

        /// <summary>
        /// Shared factory for all six properties: each is owned by CarouselIndicators and calls
        /// Refresh when its value changes; only name, type and default differ.
        /// </summary>
        static BindableProperty Create(string name, System.Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(CarouselIndicators), defaultValue, propertyChanged: (bindable, oldValue, newValue) => ((CarouselIndicators)bindable).Refresh());
        }

        void Refresh()
        {
            // Rebuilt rather than updated, so the number of images always matches the last
            // enumeration of ItemsSource; a null source leaves an empty row.
            indicators.Children.Clear();
            if (ItemsSource == null)
                return;
            int index = 0;
            // Items are only counted, never read. index++ compares before incrementing: three
            // items with Position 1 give unselected, selected, unselected. A Position outside
            // 0..count-1 selects none. Changes inside the same collection show only after some
            // property changes.
            foreach (var item in ItemsSource)
                indicators.Children.Add(new Image
                {
                    Source = index++ == Position ? SelectedIndicator : UnselectedIndicator,
                    WidthRequest = IndicatorWidth,
                    HeightRequest = IndicatorHeight
                });
        }
    }
}
