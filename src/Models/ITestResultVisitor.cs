/*
 * Declares one Visit overload per result class, so ITestResult.Accept reaches the handler for the
 * concrete type.
 */
namespace _288Download.Models
{
	public interface ITestResultVisitor
	{
		void Visit(TestResultVisual tr);
		void Visit(TestResultCustom tr);
		void Visit(TestResultLeakage tr);
		void Visit(TestResultInsulation tr);
		void Visit(TestResultEarthBond tr);
		void Visit(TestResultPolarity tr);
		void Visit(TestResultInfo tr);
	}
}
