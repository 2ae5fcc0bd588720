// Stand-in for Candlelight's HyperText (Candlelight.UI): a UI Text whose text carries markup
// (<quad class="lv">, <size=30>...). Nothing is laid out or drawn; the markup text is kept as given.
namespace Candlelight.UI
{
    public class HyperText : UnityEngine.UI.Text { }
}
