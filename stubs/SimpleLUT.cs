// Stand-in for the SimpleLUT colour effect (DigitalRuby.SimpleLUT): it keeps the hue shift and draws nothing.
namespace DigitalRuby.SimpleLUT
{
    public class SimpleLUT : UnityEngine.MonoBehaviour
    {
        public float Hue;
    }
}
