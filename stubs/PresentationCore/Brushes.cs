// Stand-in for the WPF assembly PresentationCore, so that the library runs under Mono: only the
// brush members that Tournament.TimerForeground uses. These brushes draw nothing.

namespace System.Windows.Media
{
    public abstract class Brush
    {
    }

    public sealed class SolidColorBrush : Brush
    {
    }

    public static class Brushes
    {
        public static SolidColorBrush Blue { get; } = new SolidColorBrush();
        public static SolidColorBrush Orange { get; } = new SolidColorBrush();
        public static SolidColorBrush Red { get; } = new SolidColorBrush();
    }
}
