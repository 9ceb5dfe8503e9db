/*
 * Declares the internal Download class, which has no members.
 */
namespace _288Download.Models
{
    class Download
    {
    }
}
