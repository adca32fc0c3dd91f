/*
 * Checks the value of one input control against rule flags and shows the resulting messages
 * through a WinForms ErrorProvider beside a second control. The write-only properties and Pattern
 * switch rules on. Validate then runs each enabled check in a fixed order and queues a formatted
 * message for every failure. AddCustomError can add to that same queue before SetErrors runs.
 * SetErrors shows the queued messages, unless errors are hidden, and moves them to a list that
 * GetErrors hands over once and then empties.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using System.Globalization;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	public class ErrorProviderControl : UserControl
	{
		/// <summary>
		/// Separator placed after each message in the tooltip text; the final Trim removes the
		/// trailing one.
		/// </summary>
		private const string			NewLine		= "\n";

		/// <summary>
		/// Provider that draws the icon beside errCtrl; the constructors replace the designer's
		/// container with the form passed in.
		/// </summary>
		private System.Windows.Forms.ErrorProvider err;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Control whose value is checked; the first constructor also uses it as the control that
		/// shows the icon.
		/// </summary>
		private Control					ctrl;
		private Control					errCtrl;
		/// <summary>
		/// Rule flags, each changed only through its write-only property; each one enables a single
		/// check in Validate.
		/// </summary>
		private bool					required	= false;
		private bool					isInteger	= false;
		private bool					isPositive	= false;
		private bool					isDecimal	= false;
		private bool					isPercent	= false;
		private bool					isPercent2	= false;
		private bool					isPercent3	= false;
		private bool					isVAT		= false;
		private bool					isYear		= false;
		private bool					isEIK		= false;
		private bool					isURL		= false;
		private bool					isPhone		= false;
		private bool					isEmail		= false;
		private bool					isPhoneTED	= false;
		private bool					isEmailTED	= false;
		private bool					isStringNotEmptyTED	= false;
		private bool					isCustomValidation	= false;
		private bool					disableQuotes		= false;

		/// <summary>
		/// Bounds kept as text: minValue and maxValue exclude the bound itself, while the Equ pair
		/// include it; IsInteger and IsDecimal read them.
		/// </summary>
		private string					minValue	= null;
		private string					maxValue	= null;
		private string					minValueEqu	= null;
		private string					maxValueEqu	= null;
		/// <summary>
		/// Expression used by CustomValidation, set only by Pattern.
		/// </summary>
		private	string					customRegExp= null;

		/// <summary>
		/// Pending ErrorMessage items, filled by Validate and AddCustomError and emptied by
		/// SetErrors.
		/// </summary>
		private ArrayList				errors		= new ArrayList();
		/// <summary>
		/// Field label substituted into the {0} placeholder of resource messages.
		/// </summary>
		private	string					name		= "";

		/// <summary>
		/// Messages moved here by SetErrors and kept until GetErrors hands them over or an
		/// error-free SetErrors clears them.
		/// </summary>
		private ArrayList				arrErrors	= new ArrayList();


		public ErrorProviderControl(ContainerControl cc, Control dataControl)
		{
			InitializeComponent();
			errCtrl = ctrl = dataControl;
			err.ContainerControl = cc;
		}
		/// <summary>
		/// Lets the icon appear beside a control other than the one whose value is checked.
		/// </summary>
		public ErrorProviderControl(ContainerControl cc, Control dataControl, Control errControl)
		{
			InitializeComponent();
			ctrl = dataControl;
			errCtrl = errControl;
			err.ContainerControl = cc;
		}

		/// <summary>
		/// Drops the references at teardown. Afterwards Validate does no checks because ctrl is
		/// null, and SetErrors depends on err, so call this only when the control is no longer
		/// validated.
		/// </summary>
		public void ClearErrorProviderRefs()
		{
			ctrl = null;
			errCtrl = null;
			err.ContainerControl = null;
			err = null;
		}

		#region properties
		public bool Required
		{
			set	{ required = value; }
		}

		public bool Integer
		{
			set	{ isInteger = value; }
		}

		public bool Positive
		{
			set	{ isPositive = value; }
		}

		public bool Decimal
		{
			set	{ isDecimal = value; }
		}

		public string MinValue
		{
			set	{ minValue = value; }
		}

		public string MaxValue
		{
			set	{ maxValue = value; }
		}

		public string MinValueEqu
		{
			set	{ minValueEqu = value; }
		}

		public string MaxValueEqu
		{
			set	{ maxValueEqu = value; }
		}

		public bool Phone
		{
			set	{ isPhone = value; }
		}

		public bool Email
		{
			set	{ isEmail = value; }
		}

		public bool PhoneTED
		{
			set	{ isPhoneTED = value; }
		}

		public bool EmailTED
		{
			set	{ isEmailTED = value; }
		}

		public bool StringNotEmptyTED
		{
			set	{ isStringNotEmptyTED = value; }
		}

		public bool URL
		{
			set	{ isURL = value; }
		}

		public bool Percent
		{
			set	{ isPercent = value; }
		}

		public bool Percent2
		{
			set	{ isPercent2 = value; }
		}

		public bool Percent3
		{
			set	{ isPercent3 = value; }
		}

		public bool VAT
		{
			set	{ isVAT = value; }
		}

		public bool Year
		{
			set	{ isYear = value; }
		}

		public bool EIK
		{
			set	{ isEIK = value; }
		}

		public bool Custom
		{
			set	{ isCustomValidation = value; }
		}

		public bool DisableQuotes
		{
			set	{ disableQuotes = value; }
		}

		/// <summary>
		/// Strips surrounding spaces and trailing colons, so a label text of " Name: " is stored as
		/// "Name".
		/// </summary>
		public string FieldName
		{
			get	{ return name; }
			set
			{
				name = value;
				if (name != null && name.Length > 0)
				{
					name = name.Trim().TrimEnd(':');
				}
			}
		}

		/// <summary>
		/// Parses "INT_min" or "INT_min_max" into the Integer rule with inclusive bounds. For
		/// example, "INT_1_10" splits into three parts, which give MinValueEqu "1" and MaxValueEqu
		/// "10". "REGEXP_expr" enables Custom with the text after the underscore. Any other prefix
		/// leaves the settings as they were.
		/// </summary>
		public string Pattern
		{
			set
			{
				//REGEXP_#VALUE#
				//INT_#NUMBER#
				string[]	tmp;
				if (value.StartsWith("INT"))
				{
					tmp = value.Split('_');
					Integer = true;
					if (tmp.Length == 2)
					{
						MinValueEqu = tmp[1];
					}
					else if (tmp.Length == 3)
					{
						MinValueEqu = tmp[1];
						MaxValueEqu = tmp[2];
					}
				}
				else if (value.StartsWith("REGEXP"))
				{
					tmp = value.Split('_');
					Custom = true;
					customRegExp = tmp[1];
				}
			}
		}
		#endregion properties

		#region arrErrors
		/// <summary>
		/// Returns a copy and then empties the list, so each message moved by SetErrors is returned
		/// only once.
		/// </summary>
		public ArrayList GetErrors()
		{
			ArrayList ar = new ArrayList();
			ar.AddRange(arrErrors);
			arrErrors.Clear();
			return ar;
		}
		#endregion arrErrors

		#region validate
		/// <summary>
		/// With a field name, {0} becomes the name, so "Field '{0}' is required" with name "Age"
		/// reads "Field 'Age' is required". Without a name, the quoted placeholder is removed
		/// instead.
		/// </summary>
		private string formatErrorMsg(string msg)
		{
			if (name != null && name.Length > 0)
				return string.Format(msg, name);
			else
				return msg.Replace("'{0}'", "");
		}

		/// <summary>
		/// Runs every enabled check rather than stopping at the first failure, so one call can
		/// queue several messages in the order below. A null or hidden control passes with nothing
		/// queued. The queue is not cleared here, so repeated calls without SetErrors add more
		/// entries.
		/// </summary>
		public bool Validate()
		{
			string	errMsg = null;

			bool	returnVal = true;

			if (ctrl != null && ctrl.Visible)
			{
				if (required)
					if (!HasValue(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isInteger)
					if (!IsInteger(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPositive)
					if (!IsPositive(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isDecimal)
					if (!IsDecimal(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPercent)
					if (!IsPercent(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPercent2)
					if (!IsPercent2(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPercent3)
					if (!IsPercent3(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPhone)
					if (!IsPhoneNumber(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isPhoneTED)
					if (!IsPhoneNumberTED(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isEmail)
					if (!IsEmail(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isEmailTED)
					if (!IsEmailTED(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isStringNotEmptyTED)
					if (!IsStringNotEmptyTED(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isVAT)
					if (!IsVAT(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				// The URL flag is checked with IsURLTED.
				if (isURL)
					if (!IsURLTED(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isYear)
					if (!IsYear(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isEIK)
					if (!IsEIK(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				if (isCustomValidation)
					if (!CustomValidation(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
				// ContainsQuotes reports true when the value is rejected, so this test is not
				// negated like the others.
				if (disableQuotes)
					if (ContainsQuotes(out errMsg))
					{
						errors.Add(new ErrorMessage(ErrorsType.Error /* error */, formatErrorMsg(errMsg)));
						returnVal = false;
					}
			}

			return returnVal;
		}

        /// <summary>
        /// Custom messages are queued as given, without field-name formatting; this overload queues
        /// them as errors.
        /// </summary>
        public void AddCustomError(string msg)
        {
            AddCustomError(msg, ErrorsType.Error);
        }

        public void AddCustomError(string msg, ErrorsType errType)
        {
            errors.Add(new ErrorMessage(errType, msg));
        }

        /// <summary>
        /// Passes the fromSectionSet marker through to the queued ErrorMessage.
        /// </summary>
        public void AddCustomError(string msg, ErrorsType errType, bool fromSectionSet)
        {
            errors.Add(new ErrorMessage(errType, msg, fromSectionSet));
        }
        #endregion Validate

        /// <summary>
        /// Does nothing while errors are hidden, so queued messages stay queued. With an empty
        /// queue, it clears the icon text and the handed-over list. Otherwise, outside balloon
        /// mode, it joins the messages into the tooltip and picks the icon. In balloon mode it only
        /// moves the messages.
        /// </summary>
        public void SetErrors()
		{
			if (CommonData.Instance.ErrorsVisible)
			{
				if (errors.Count == 0)
				{
					err.SetError(errCtrl, "");
					arrErrors.Clear();
				}
				else
				{
					if (CommonData.Instance.SUP.ErrorsVisualization != ErrorsVisualization.Balloons)
					{
						bool	isError		= false;
						bool	isWarning	= false;
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						foreach (ErrorMessage msg in errors)
						{
							sb.Append(msg.Message);
							sb.Append(NewLine);

							if (msg.Type == ErrorsType.Error)
							{
								isError = true;
							}
							if (msg.Type == ErrorsType.Warning)
							{
								isWarning = true;
							}
						}

						err.SetError(errCtrl, sb.ToString().Trim());
						// Later assignments override earlier ones. Errors alone give stop,
						// warnings alone give warning, and both together give stop_warning. If
						// neither type is present, the previous icon stays.
						if (isError)
						{
							err.Icon = ResMan.GetIcon("stop.ico");
						}
						if (isWarning)
						{
							err.Icon = ResMan.GetIcon("warning.ico");
						}
						if (isWarning && isError)
						{
							err.Icon = ResMan.GetIcon("stop_warning.ico");
						}

					}

					// The messages are copied before the queue is cleared so GetErrors can still
					// return them; the list grows across calls until it is drained.
					arrErrors.AddRange((ArrayList)errors.Clone());
					errors.Clear();
				}
			}
		}

		#region validation functions
		/// <summary>
		/// Chooses the emptiness test by control type. Whitespace-only text counts as empty, and an
		/// unrecognised control type passes with no message.
		/// </summary>
		private bool HasValue(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				errMsg = ResMan.GetString("errFldNotEmpty");
				return	txt.Text.Trim().Length != 0;
			}
			else if (ctrl is System.Windows.Forms.RichTextBox)
			{
				RichTextBox	rtxt = (RichTextBox)ctrl;
				errMsg = ResMan.GetString("errFldNotEmpty");
				return	rtxt.Text.Trim().Length != 0;
			}
			else if (ctrl is RadioButtonList)
			{
				RadioButtonList	rbl = (RadioButtonList)ctrl;
				errMsg = ResMan.GetString("errRadioNotSelected");
				return	rbl.Value != null;
			}
			else if (ctrl is CheckBoxList)
			{
				CheckBoxList	rbl = (CheckBoxList)ctrl;
				errMsg = ResMan.GetString("errCheckNotSelected");
				return	rbl.Value.Count > 0;
			}
			else if (ctrl is MixedBoxList)
			{
				MixedBoxList	rbl = (MixedBoxList)ctrl;
				errMsg = ResMan.GetString("errCheckNotSelected");
				return	rbl.FieldValue.Count > 0;
			}
			else if (ctrl is YesNoGroup)
			{
				YesNoGroup	rbl = (YesNoGroup)ctrl;
				errMsg = ResMan.GetString("errRadioNotSelected");
				return	rbl.Value != YesNo.NotSelected;
			}
			else if (ctrl is Publish)
			{
				Publish	rbl = (Publish)ctrl;
				errMsg = ResMan.GetString("errRadioNotSelected");
				return	rbl.Value != YesNo.NotSelected;
			}
			else if (ctrl is DateControl)
			{
				DateControl	rbl = (DateControl)ctrl;
				errMsg = ResMan.GetString("errFldNotEmpty");
				return	rbl.Value.Length != 0;
			}
			else if(ctrl is NUTSCode)
			{
				NUTSCode nuts = (NUTSCode)ctrl;
				errMsg = ResMan.GetString("errFldNotEmpty");
				return nuts.Value.Length != 0;
			}
			else
			{
				errMsg = null;
				return true;
			}
		}

		/// <summary>
		/// Handles only TextBox and ServiceCategory; empty text passes and is left to the Required
		/// rule. Negative numbers are rejected before any bound. With minValue "5", an input of 5
		/// fails and 6 passes; with minValueEqu "5", 5 passes and 4 fails. A bound that
		/// Validation.IsInteger rejects is skipped.
		/// </summary>
		private bool IsInteger(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				long	n;
				long	min;
				long	max;

				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					try
					{
						// Convert.ToInt64 throws on non-numeric text and on values beyond the long
						// range; the catch turns both into the not-integer message.
						n = System.Convert.ToInt64(txt.Text);
						if (n < 0)
						{
							errMsg = ResMan.GetString("errFldNotPositiveInteger");
							return false;
						}

						if (minValue != null && Validation.IsInteger(minValue))
						{
							min = System.Convert.ToInt64(minValue);
							if (n <= min)
							{
								errMsg = ResMan.GetString("errFldNotLimitMin").Replace("#VALUE#", minValue);
								return false;
							}
						}

						if (maxValue != null && Validation.IsInteger(maxValue))
						{
							max = System.Convert.ToInt64(maxValue);
							if (n >= max)
							{
								errMsg = ResMan.GetString("errFldNotLimitMax").Replace("#VALUE#", maxValue);
								return false;
							}
						}

						if (minValueEqu != null && Validation.IsInteger(minValueEqu))
						{
							min = System.Convert.ToInt64(minValueEqu);
							if (n < min)
							{
								errMsg = ResMan.GetString("errFldNotLimitMinEqu").Replace("#VALUE#", minValueEqu);
								return false;
							}
						}

						if (maxValueEqu != null && Validation.IsInteger(maxValueEqu))
						{
							max = System.Convert.ToInt64(maxValueEqu);
							if (n > max)
							{
								errMsg = ResMan.GetString("errFldNotLimitMaxEqu").Replace("#VALUE#", maxValueEqu);
								return false;
							}
						}
					}
					catch
					{
						errMsg = ResMan.GetString("errFldNotInteger");
						return false;
					}
				}
			}
			if (ctrl is ServiceCategory)
			{
				ServiceCategory sc = (ServiceCategory)ctrl;

				if (sc.Value.Length > 0 && !sc.IsInteger())
				{
					errMsg = ResMan.GetString("errFldNotInteger");
					return false;
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Requires a whole number above zero: "0" gives the greater-than-zero message, and "1.5"
		/// fails parsing and gives the not-integer message.
		/// </summary>
		private bool IsPositive(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				long	n;
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					try
					{
						n = System.Convert.ToInt64(txt.Text);
						if (n <= 0)
						{
							errMsg = ResMan.GetString("errFldNotPositiveGT0");
							return false;
						}
					}
					catch
					{
						errMsg = ResMan.GetString("errFldNotInteger");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Accepts text that Validation.IsDecimal allows with argument 2, or any integer. Unlike
		/// IsInteger, the bounds are passed on without a numeric check. The operator names mirror
		/// IsInteger: LTE and GTE pair with the exclusive bounds, LT and GT with the inclusive
		/// ones.
		/// </summary>
		private bool IsDecimal(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.IsDecimal(txt.Text, 2) &&
						!Validation.IsInteger(txt.Text))
					{
						errMsg = ResMan.GetString("errFldNotDecimal");
						return false;
					}

					if (minValue != null)
					{
						if (Validation.CompareDecimals(txt.Text, minValue, "LTE"))
						{
							errMsg = ResMan.GetString("errFldNotLimitMin").Replace("#VALUE#", minValue);
							return false;
						}
					}

					if (maxValue != null)
					{
						if (Validation.CompareDecimals(txt.Text, maxValue, "GTE"))
						{
							errMsg = ResMan.GetString("errFldNotLimitMax").Replace("#VALUE#", maxValue);
							return false;
						}
					}

					if (minValueEqu != null)
					{
						if (Validation.CompareDecimals(txt.Text, minValueEqu, "LT"))
						{
							errMsg = ResMan.GetString("errFldNotLimitMinEqu").Replace("#VALUE#", minValueEqu);
							return false;
						}
					}

					if (maxValueEqu != null)
					{
						if (Validation.CompareDecimals(txt.Text, maxValueEqu, "GT"))
						{
							errMsg = ResMan.GetString("errFldNotLimitMaxEqu").Replace("#VALUE#", maxValueEqu);
							return false;
						}
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// The trimmed value must be numeric and exactly 9 or 13 characters long, so a 12-digit
		/// value fails; no further digit test is made.
		/// </summary>
		private bool IsEIK(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				string		eik = txt.Text.Trim();
				if (eik.Length > 0)
				{
					if (!((eik.Length == 9 || eik.Length == 13) && Validation.IsInteger(eik)))
					{
						errMsg = ResMan.GetString("errFldNotEIK");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}


		/// <summary>
		/// Checks only the format; no range is applied here.
		/// </summary>
		private bool IsPercent(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.IsDecimal(txt.Text, 1) && 
						!Validation.IsInteger(txt.Text))
					{
						errMsg = ResMan.GetString("errFldNotPercent");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// The || short-circuits, so the invariant-culture parse runs only after the format test
		/// passes. An input of "150" then fails the limit of 100, while "100" passes.
		/// </summary>
		private bool IsPercent2(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if ((
						!Validation.IsInteger(txt.Text) && 
						!Validation.IsDecimal2(txt.Text, 2)) 
						|| decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) > 100)
					{
						errMsg = ResMan.GetString("errFldNotPercent2");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Same as IsPercent2 but with argument 1 and a cap of 99, so "99" passes and "100" fails.
		/// </summary>
		private bool IsPercent3(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if ((
						!Validation.IsInteger(txt.Text) && 
						!Validation.IsDecimal2(txt.Text, 1)) 
						|| decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) > 99)
					{
						errMsg = ResMan.GetString("errFldNotPercent3");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Allows the inclusive range 1 to 100 after the format test: "0.5" fails and "100" passes.
		/// </summary>
		private bool IsVAT(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.IsDecimal(txt.Text)
						|| (decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) < 1
						|| decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) > 100 ))
					{
						errMsg = ResMan.GetString("errFldNotVAT");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Int16.TryParse rejects anything above 32767, so "40000" fails. Values below 2000, such
		/// as "1999", also fail.
		/// </summary>
		private bool IsYear(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					short year;
					if (!Validation.IsInteger(txt.Text)
						|| !Int16.TryParse(txt.Text, out year)
						|| year < 2000 )
					{
						errMsg = ResMan.GetString("errFldNotYear");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Splits the trimmed text on ';' and matches each trimmed part against the
		/// case-insensitive resource expression. Any failing part sets the message, and the result
		/// is false once the loop ends. For example, in "a;b" only b needs to fail for the whole
		/// field to fail.
		/// </summary>
		private bool IsPhoneNumber(out string warnOrErrMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				warnOrErrMsg = null;

				TextBox		txt = (TextBox)ctrl;
				string		ph = txt.Text.Trim();
				if (ph.Length == 0)
				{
					return true;
				}

				Regex	regexLocal = new Regex(ResMan.GetString("regexBgPhoneLocal"), RegexOptions.IgnoreCase);
				Match	m;

				string[] phs = ph.Split(";".ToCharArray());
				for (int i = 0; i < phs.Length; i++)
				{
					string tmpPh = phs[i].Trim();

					m = regexLocal.Match(tmpPh);
					if (!m.Success)
					{
						warnOrErrMsg = ResMan.GetString("errInvalidBgPhoneNo");
					}

				}

				if (warnOrErrMsg != null)
					return false;
			}
			warnOrErrMsg = null;
			return true;
		}

		/// <summary>
		/// For a TextBox, empty text passes and other text must match the resource e-mail
		/// expression.
		/// </summary>
		private bool IsEmail(out string warnOrErrMsg)
		{
			warnOrErrMsg = null;

			bool returnVal = false;
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				string		email = txt.Text.Trim();
				if (email.Length == 0)
				{
					return true;
				}
				
				returnVal = Regex.IsMatch(email, ResMan.GetString("regexEmail"));
				if (!returnVal)
				{
					warnOrErrMsg = ResMan.GetString("errInvalidEmail");
				}
			}

			return returnVal;
		}

		/// <summary>
		/// Matches the untrimmed text against the resource URL expression.
		/// </summary>
		private bool IsURL(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox		txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Regex.IsMatch(txt.Text, ResMan.GetString("regexURLEsender")))
					{
						errMsg = ResMan.GetString("errFldNotURLEsender");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// The TED checks delegate to Validation on the untrimmed text and skip empty fields.
		/// </summary>
		private bool IsPhoneNumberTED(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.ValidatePhoneTED(txt.Text))
					{
						errMsg = ResMan.GetString("errInvalidPhoneTED");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}
		
		private bool IsEmailTED(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.ValidateEmailTED(txt.Text))
					{
						errMsg = ResMan.GetString("errInvalidEmail");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		private bool IsStringNotEmptyTED(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.ValidateStringTED(txt.Text))
					{
						errMsg = ResMan.GetString("errInvalidString");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		private bool IsURLTED(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Validation.ValidateUrlTED(txt.Text))
					{
						errMsg = ResMan.GetString("errInvalidURL");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Regex.IsMatch succeeds on a match anywhere in the text, so the pattern needs ^ and $ to
		/// restrict the whole value.
		/// </summary>
		private bool CustomValidation(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (!Regex.IsMatch(txt.Text, customRegExp))
					{
						errMsg = ResMan.GetString("errFldInvalidValue");
						return false;
					}
				}
			}
			errMsg = null;
			return true;
		}

		/// <summary>
		/// Inverted result: true means a double quote was found and the value is rejected; single
		/// quotes are allowed.
		/// </summary>
		private bool ContainsQuotes(out string errMsg)
		{
			if (ctrl is System.Windows.Forms.TextBox)
			{
				TextBox txt = (TextBox)ctrl;
				if (txt.Text.Length > 0)
				{
					if (txt.Text.Contains("\""))
					{
						errMsg = ResMan.GetString("errFldQuotesDisabled");
						return true;
					}
				}
			}
			errMsg = null;
			return false;
		}
		#endregion validation functions

		/// <summary>
		/// Disposes the designer container when disposing, then hands over to the base control.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Creates the provider with its resource icon and this control as its container; the
		/// constructors call this before touching err and then replace the container.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorProviderControl));
            this.err = new System.Windows.Forms.ErrorProvider();
            this.err.ContainerControl = this;
            this.err.Icon = ((System.Drawing.Icon)(resources.GetObject("err.Icon")));
            this.Name = "ErrorProviderControl";
        }
		#endregion	// Component Designer generated code
	}
}
