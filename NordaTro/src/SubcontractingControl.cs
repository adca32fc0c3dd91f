using System.Drawing;
using System.Text;

using System.Data;
using System.Windows.Forms;

using System.Collections;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

using NordaTro.CustomControls;

namespace NordaTro {
  public class SubcontractingControl:MixedBoxControl {

    #region Constructors
    /// <summary>
    /// конструктор
    /// </summary>
    /// <param name="g">графичен чертеж</param>
    /// <param name="htProperties">хеш с входящите свойства</param>
    /// <param name="htFields">хеш с входящите полета</param>
    public SubcontractingControl(Graphics g, Hashtable htProperties, Hashtable htFields) :  base(g, htProperties, htFields){
    }
    #endregion

    #region Methods

    /// <summary>
    /// валидация на контролите
    /// </summary>
    /// <returns>Boolean - валиден или не валиден контрол</returns>
    public override bool ValidateInner() {
      bool isValid = true;
      
      // Fields 21 and 22 count as set only when present and non-empty.
      bool isSetValue = boxes.FieldValue.ContainsKey("21") && boxes.FieldValue["21"] != null && ((string)boxes.FieldValue["21"]).Length > 0;
      bool isSetValueTo = boxes.FieldValue.ContainsKey("22") && boxes.FieldValue["22"] != null && ((string)boxes.FieldValue["22"]).Length > 0;

      // Проверка 1: ако **/21 И/ИЛИ /22 са попълнени, трябва да е избран интервал в поле **/2
      if ((isSetValue || isSetValueTo) && !boxes.FieldValue.ContainsKey("2")) {
        ((ErrorProviderControl)errProviders["BoxGroup"]).AddCustomError(ResMan.GetString("errCtrlSCShareSelect"));
        isValid = false;
      }

      if (boxes.FieldValue.ContainsKey("2")) {
        // Проверка 2: ако е попълнено **/22, задължително трябва да е попълнено и **/21
        if (!isSetValue && isSetValueTo) {
          ((ErrorProviderControl)errProviders["BoxGroup"]).AddCustomError(ResMan.GetString("errCtrlSCShareMinPrc"));
          isValid = false;
        }

        // Проверка 3: min_val трябва да е винаги по-малко от max_val
        if (isSetValue && isSetValueTo 
          && Validation.IsInteger((string)boxes.FieldValue["21"]) 
          && Validation.IsInteger((string)boxes.FieldValue["22"])) {
          
          // The comparison runs only when both are integers; they are read as decimal so that
          // values beyond the 16-bit range are compared too.
          decimal minVal = System.Convert.ToDecimal((string)boxes.FieldValue["21"]);
          decimal maxVal = System.Convert.ToDecimal((string)boxes.FieldValue["22"]);

          // Equal bounds fail too, e.g. 10 and 10.
          if (!(minVal < maxVal)) {
            ((ErrorProviderControl)errProviders["BoxGroup"]).AddCustomError(ResMan.GetString("errCtrlSCShareMinMax"));
            isValid = false;
          }
        }
      }
      
      return isValid;
    }
    #endregion
}

}
