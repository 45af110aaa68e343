using Controls.Abstractions;
using System;
using Xamarin.Forms;

namespace Controls
{
    /// <summary>
    /// LazyView with a loading indicator
    /// </summary>
    public class IndicatedLazyView<TView> : OrientationAdaptiveLazyView<TView> where TView : View, new()
    {
        /// <summary>
        /// <see cref="LoadingView"/> property 
        /// </summary>
        public static readonly BindableProperty LoadingViewProperty = BindableProperty.Create(nameof(LoadingView), typeof(LoadingView), typeof(IndicatedLazyView<TView>), null, BindingMode.OneWay, propertyChanged: OnLoadingViewPropertyChanged);

        /// <summary>
        /// Identificateur of the loading view
        /// </summary>
        public LoadingView LoadingView
        {
            get => (LoadingView)GetValue(LoadingViewProperty);
            set
            {
                // Skipping equal values avoids a second change notification after the one SetValue
                // already raises.
                if (this.LoadingView == value) return;
                SetValue(LoadingViewProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A loading view as <see cref="Controls.LoadingView"/> property associated
        /// </summary>
        private static void OnLoadingViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only replaces the content while not loaded, so assigning a loading view after the
            // built view is in place never hides it; a null value leaves the current content as it
            // is.
            if (bindable is IndicatedLazyView<TView> view && !view.IsLoaded && newValue is LoadingView loadingView)
                view.Content = loadingView;
        }

        /// <summary>
        /// Instanciate an Indicated Lazy View
        /// </summary>
        public IndicatedLazyView() : base()
        {
            // A loading view is shown from construction on, so the control is never blank before a
            // loading view is bound or the content is built.
            Content = new LoadingView { Direction = LoadingView.Directions.Column };
        }

        /// <summary>
        /// The base implementation is not called here, so only the built content is handed the new
        /// context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            var content = Content;
            // The loading view keeps its own binding context; only built content receives this
            // view's data.
            if (content == null || content is LoadingView) return;
            Content.BindingContext = BindingContext;
        }
    }
}
