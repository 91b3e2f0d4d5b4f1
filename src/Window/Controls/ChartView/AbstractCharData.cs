/*
 * Declares an empty internal class with no members.
 */
namespace Wit.Window.Controls.ChartView
{
    class AbstractCharData
    {
    }
}
