/*
 * Creates the TView only when LoadViewAsync runs, giving it this view's binding context, then
 * shows it as Content and marks the view loaded. An orientation-adaptive child gets its
 * ViewOrientation bound to this view's.
 */
using Controls.Abstractions;
using Controls.Abstractions.OrientationAdaptiveElement;
using Controls.Enums;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Controls
{
    /// <summary>
    /// LazyView with an orientation
    /// </summary>
    public class OrientationAdaptiveLazyView<TView> : BaseLazyView<TView>, IOrientationAdaptiveElement where TView : View, new()
    {
        /// <summary>
        /// <see cref="ViewOrientation"/> property 
        /// </summary>
        public static readonly BindableProperty ViewOrientationProperty = OrientationAdaptiveElement.ViewOrientationProperty;

        /// <summary>
        /// Gets or sets the view orientation
        /// </summary>
        public ViewOrientations ViewOrientation
        {
            get => (ViewOrientations)GetValue(ViewOrientationProperty);
            set
            {
                // Equal values return early, skipping a redundant SetValue and the extra
                // OnPropertyChanged notification.
                if (ViewOrientation == value) return;
                SetValue(ViewOrientationProperty, value);
                OnPropertyChanged();
            }
        }

        public override ValueTask LoadViewAsync()
        {
            var view = new TView()
            { 
                BindingContext = BindingContext
            };
            if (view is IOrientationAdaptiveElement adaptiveElement)
            {
                // Binding with this view as the source makes the child follow later changes of
                // ViewOrientation, not just the value at load time.
                view.SetBinding(OrientationAdaptiveElement.ViewOrientationProperty, new Binding(nameof(ViewOrientation), source: this));
            }
            Content = view;
            this.SetIsLoaded(true);
            // All the work is synchronous, so an already completed ValueTask is returned.
            return new ValueTask(Task.FromResult(true));
        }
    }
}
