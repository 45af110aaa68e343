using Xamarin.Forms;

namespace Controls
{
    /// <summary>
    /// Editor without underline
    /// </summary>
    public class EditorWithoutUnderline : Editor
    {
        /// <summary>
        /// Creates an Editor Without Underline
        /// </summary>
        public EditorWithoutUnderline(): base()
        {
        }
    }
}
