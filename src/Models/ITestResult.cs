/*
 * Defines the test type and status codes and a result class for each kind of test. ITestResult
 * holds the shared string fields and the overall status. Each subclass sets its test type and
 * description in an internal constructor and implements Accept by calling the ITestResultVisitor
 * overload for its own type. This lets a visitor choose its handling per result class without
 * casts.
 */
namespace _288Download.Models
{
	/// <summary>
	/// Values are explicit and not in numeric order, so code must rely on the assigned numbers
	/// rather than on declaration order.
	/// </summary>
	public enum eTestType
	{
		SSSTST_VISUAL = 1,

		SSSTST_BOND100 = 16,
		SSSTST_BOND200P = 17,
		SSSTST_BOND200M = 18,

		SSSTST_ECON10A = 20,
		SSSTST_ECON25A = 21,

		SSSTST_INSEUT50 = 208,
		SSSTST_INSEUT100 = 209,
		SSSTST_INSEUT250 = 32,
		SSSTST_INSEUT500 = 33,

		SSSTST_INSAP50 = 210,
		SSSTST_INSAP100 = 211,
		SSSTST_INSAP250 = 34,
		SSSTST_INSAP500 = 35,

		SSSTST_INSEUT_AP50 = 212,
		SSSTST_INSEUT_AP100 = 213,
		SSSTST_INSEUT_AP250 = 46,
		SSSTST_INSEUT_AP500 = 47,

		SSSTST_EARTHLK = 48,
		SSSTST_EARTHLK_NFPA = 49,
		SSSTST_EARTHLK_AS3551 = 50,
		SSSTST_EARTHLK_AS3200 = 51,

		SSSTST_ENCLK_NORMAL = 64,
		SSSTST_ENCLK_REVERSE = 65,
		SSSTST_ENCLK_NFPA = 66,
		SSSTST_ENCLK_AS3200 = 67,
		SSSTST_ELK = 69,
		SSSTST_ALT_ELK = 70,

		SSSTST_AP_LK = 71,
		SSSTST_ALT_AP_LK = 72,

		SSSTST_PAT_LK = 80,
		SSSTST_PAT_LK_AP_GND = 81,

		SSSTST_DIFF_LK = 83,

		SSSTST_PAT_LK_AS3551 = 84,
		SSSTST_PAT_LK_AS3200 = 85,

		SSSTST_PATLKF = 96,
		SSSTST_PATLKF_NFPA = 98,
		SSSTST_PATLKF_AS3551 = 99,
		SSSTST_PATLKF_AS3200 = 100,

		SSSTST_PATAUX = 112,
		SSSTST_PATAUXAPAP = 113,
		SSSTST_PATAUXAPALL = 114,
		SSSTST_PATAUX_AS3200 = 115,

		SSSTST_LOAD = 144,
		SSSTST_POLAR = 145,
		SSSTST_LINEVOLT = 146,
		SSSTST_LINECUR = 147,
		SSSTST_NEUTRAL_VOLT = 148,
		SSSTST_INPUT_VOLT = 149,

		SSSTST_USER = 253
	};

	/// <summary>
	/// A new result's overallResult_ defaults to 0, which is STATUS_DELETED, until OverallResult is
	/// set; STATUS_NA is -1.
	/// </summary>
	public enum eTestStatus
	{
		STATUS_NA = -1,
		STATUS_DELETED = 0,
		STATUS_PASS = 1,
		STATUS_FAIL = 2,
		STATUS_SKIPPED_TEST = 3,
		STATUS_INFO = 4,
		STATUS_ALERT = 5,
		STATUS_SKIPPED = 6,
		STATUS_UPLOADED = 255
	};

	public abstract class ITestResult
	{
		/// <summary>
		/// The test type is set only by constructors, and no public member exposes it.
		/// </summary>
		protected eTestType tt_;
		/// <summary>
		/// Returns the description text passed to the constructor, not the eTestType value.
		/// </summary>
		public string Type { get { return type_; } }
		public eTestStatus OverallResult
		{
			get { return overallResult_; }
			set { overallResult_ = value; }
		}
		protected eTestStatus overallResult_;
		protected string type_, measuredValue_, units_, threshhold_, sfc_, mains_;

		public string MeasuredValue { get { return measuredValue_; } set { measuredValue_ = value; } }
		public string Units { get { return units_; } set { units_ = value; } }
		public string Threshhold { get { return threshhold_; } set { threshhold_ = value; } }
		public string SFC { get { return sfc_; } set { sfc_ = value; } }
		public string Mains { get { return mains_; } set { mains_ = value; } }

		public abstract void Accept(ITestResultVisitor visitor);
	}

	/// <summary>
	/// Constructors are internal, so results can only be created inside this assembly.
	/// </summary>
	public class TestResultCustom : ITestResult
	{
		internal TestResultCustom(string type)
		{
			// User-defined tests always get SSSTST_USER; only the description varies.
			tt_ = eTestType.SSSTST_USER;
			type_ = type;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
	}

	public class TestResultEarthBond : ITestResult
	{
		/// <summary>
		/// EarthBond, Info, Insulation and Leakage results take their test type from the caller, so
		/// any eTestType can be stored with them.
		/// </summary>
		internal TestResultEarthBond(eTestType tt, string desc)
		{
			tt_ = tt;
			type_ = desc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
	}

	public class TestResultInfo : ITestResult
	{
		internal TestResultInfo(eTestType tt, string desc)
		{
			tt_ = tt;
			type_ = desc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
	}

	public class TestResultInsulation : ITestResult
	{
		internal TestResultInsulation(eTestType tt, string desc)
		{
			tt_ = tt;
			type_ = desc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
	}

	public class TestResultLeakage : ITestResult
	{
		/// <summary>
		/// An extra field that only leakage results carry, separate from the inherited SFC
		/// property.
		/// </summary>
		protected string singleFaultCondition_;

		internal TestResultLeakage(eTestType tt, string desc)
		{
			tt_ = tt;
			type_ = desc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
		public string SingleFaultCondition
		{
			get { return singleFaultCondition_; }
			set { singleFaultCondition_ = value; }
		}
	}

	public class TestResultPolarity : ITestResult
	{
		private string polarity_;
		internal TestResultPolarity(string desc)
		{
			// Polarity results always get SSSTST_POLAR, whatever the description.
			tt_ = eTestType.SSSTST_POLAR;
			type_ = desc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
		public string Polarity
		{
			get { return polarity_; }
			set { polarity_ = value; }
		}
	}

	public class TestResultVisual : ITestResult
	{
		internal TestResultVisual(string testdesc)
		{
			// Visual results always get SSSTST_VISUAL.
			tt_ = eTestType.SSSTST_VISUAL;
			type_ = testdesc;
		}

		// visitor pattern implementation
		public override void Accept(ITestResultVisitor visitor) { visitor.Visit(this); }
	}
}
