using System.Threading.Tasks;
using Xamarin.Forms;

namespace Controls.Abstractions
{
    /// <summary>
    /// A view whose content of type <typeparamref name="TView"/> is built on demand by <see cref="LoadViewAsync"/>
    /// </summary>
    public abstract class BaseLazyView<TView> : ContentView where TView : View
    {
        static readonly BindablePropertyKey IsLoadedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsLoaded), typeof(bool), typeof(BaseLazyView<TView>), false);

        /// <summary>
        /// <see cref="IsLoaded"/> property
        /// </summary>
        public static readonly BindableProperty IsLoadedProperty = IsLoadedPropertyKey.BindableProperty;

        /// <summary>
        /// Whether the content has been built
        /// </summary>
        public bool IsLoaded => (bool)GetValue(IsLoadedProperty);

        protected void SetIsLoaded(bool isLoaded) => SetValue(IsLoadedPropertyKey, isLoaded);

        /// <summary>
        /// Builds the content
        /// </summary>
        public abstract ValueTask LoadViewAsync();
    }
}
