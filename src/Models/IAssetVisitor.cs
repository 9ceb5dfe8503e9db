/*
 * Operation applied to an Asset through Asset.Accept, returning a bool.
 */
namespace _288Download.Models
{
	public interface IAssetVisitor
	{
		bool Visit(Asset asset);
	}
}
