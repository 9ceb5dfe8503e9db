/*
 * An empty interface: implementing it adds no members to a class.
 */
namespace _288Download.Reports
{
    public interface IReport
    {
    }
}
