/*
 * Declares StatisticsSystem as a class with no fields, properties or methods.
 */
namespace Zaltanix.Frameworks.Statistics
{
    public class StatisticsSystem
    {
    }
}
