/*
 * Builds a form section for a prior procedure: a decision number and date, a three-part register
 * number, and an optional block for total value, currency and VAT. The constructor reads layout
 * flags from a property table, creates the custom child controls, then wires each configured field
 * to its default value and an ErrorProviderControl in errProviders. ValidateData runs every
 * provider and then the checks that span several fields. SetData and GetData move values between a
 * Hashtable and the controls. ControlLoad positions everything for screen, and Print lays the same
 * content out on a Graphics surface.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Xml.Serialization;

using TELVEVEL.Common;

using NordaTro.CustomControls;

namespace NordaTro {
    public partial class PreviousProcControl : BaseControl {

        /// <summary>
        /// Graphics surface passed to the constructor; ControlLoad measures label text with it and
        /// SetFields passes it to the VAT RadioButtonList.
        /// </summary>
        private Graphics g;

        private CurrencySelector valueCurrency;
        private DateControl date;
        /// <summary>
        /// Created only when the field table contains "VAT"; until then it stays null.
        /// </summary>
        private RadioButtonList rblVAT = null;
        private ROPNumber ropNumber;

        private bool isOptional = false;
        /// <summary>
        /// Cleared by SetProperties when "HasValues" is "0"; ControlLoad then hides pnlAddValue,
        /// and ValidateData and Print skip the value block.
        /// </summary>
        private bool hasValueControls = true;
        /// <summary>
        /// Set from the "ROPNumberRequired" property and used both as the ROPNumber provider's
        /// Required flag and for the explicit full-value check in ValidateData.
        /// </summary>
        private bool ROPNoRequired = false;

        /// <summary>
        /// Lookup rows loaded from CommonData under "VAT". ValidateData does not read them, but
        /// SetFields binds them (Key/Value) to rblVAT and Print reads them again (Value, Key, ID)
        /// to draw the options.
        /// </summary>
        private DataTable tblVAT = new DataTable();
        /// <summary>
        /// Replaced by the table given to SetFields; GetData returns only the keys present here.
        /// </summary>
        private Hashtable htFields = new Hashtable();

        /// <summary>
        /// The call order matters. SetProperties must run before SetFields because the ROPNumber
        /// provider takes ROPNoRequired. InitializeControls must run before SetFields because that
        /// method assigns defaults to date, ropNumber and valueCurrency. tblVAT must be loaded
        /// before SetFields binds it.
        /// </summary>
        public PreviousProcControl( Graphics g, Hashtable htProperties, Hashtable htFields ) {
            InitializeComponent();

            this.g = g;
            tblVAT = CommonData.Instance.GetNom( "VAT" );

            SetProperties( htProperties );
            InitializeControls();
            SetFields( htFields );
        }

        /// <summary>
        /// Adds the custom controls that the designer does not create. SetChildIndex(…, 0) moves
        /// each one to the front of its container's z-order. The "AddValue" provider has no target
        /// control and is attached to pnlAddValue.
        /// </summary>
        private void InitializeControls() {

            date = new DateControl();
            date.TabStop = false;
            this.Controls.Add( date );
            this.Controls.SetChildIndex( date, 0 );

            // Holds the three-part number split into Number1, Number2 and Number3.
            ropNumber = new ROPNumber();
            this.Controls.Add( ropNumber );
            this.Controls.SetChildIndex( ropNumber, 0 );

            // Lives inside pnlAddValue, so hiding that panel hides the currency picker too.
            valueCurrency = new CurrencySelector();
            pnlAddValue.Controls.Add( valueCurrency );
            pnlAddValue.Controls.SetChildIndex( valueCurrency, 0 );

            ErrorProviderControl epc = new ErrorProviderControl( this, null, pnlAddValue );
            errProviders.Add( "AddValue", epc );

        }

        /// <summary>
        /// A missing key leaves the field default. ROPNumberRequired and IsOptional become true
        /// only for the exact string "1", and HasValues turns off only for "0". For example, "true"
        /// or "01" leaves ROPNoRequired false.
        /// </summary>
        private void SetProperties( Hashtable htProperties ) {
            if( htProperties.ContainsKey( "Title" ) ) {
                lblTitle.Text = htProperties[ "Title" ].ToString();
            }
            if( htProperties.ContainsKey( "ROPNumberRequired" ) && htProperties[ "ROPNumberRequired" ].ToString().Equals( "1" ) ) {
                ROPNoRequired = true;
            }
            if( htProperties.ContainsKey( "HasValues" ) && htProperties[ "HasValues" ].ToString().Equals( "0" ) ) {
                hasValueControls = false;
            }
            isOptional = htProperties.ContainsKey( "IsOptional" ) && htProperties[ "IsOptional" ].ToString().Equals( "1" );
        }

        /// <summary>
        /// Each field present in htFlds gets its DefValue copied into its control. Most also get a
        /// provider whose Required flag is the inverse of FieldData.Optional. Absent fields get no
        /// provider, so validation never checks them.
        /// </summary>
        private void SetFields( Hashtable htFlds ) {
            htFields = htFlds;
            FieldData fldData;
            ErrorProviderControl epc;
            if( htFields.ContainsKey( "Resolution" ) ) {
                fldData = ( FieldData ) htFields[ "Resolution" ];

                // DefValue is assigned without a null check here, unlike Date and the Number
                // fields below.
                txtNo.Text = fldData.DefValue;

                epc = new ErrorProviderControl( this, txtNo );
                epc.FieldName = fldData.Name;
                epc.Required = !fldData.Optional;
                errProviders.Add( "ResolutionNo", epc );
            }
            if( htFields.ContainsKey( "Date" ) ) {
                fldData = ( FieldData ) htFields[ "Date" ];

                if( fldData.DefValue != null ) {
                    date.Value = fldData.DefValue;
                }

                epc = new ErrorProviderControl( this, date );
                epc.Required = !fldData.Optional;
                epc.FieldName = fldData.Name;
                errProviders.Add( "Date", epc );
            }
            // The three number parts have no providers of their own; the single "ROPNumber"
            // provider below validates them as one control.
            if( htFields.ContainsKey("Number1" ) ) {
                fldData = ( FieldData ) htFields[ "Number1" ];

                if( fldData.DefValue != null ) {
                    ropNumber.Number1 = fldData.DefValue;
                }
            }
            if( htFields.ContainsKey("Number2" ) ) {
                fldData = ( FieldData ) htFields[ "Number2" ];

                if( fldData.DefValue != null ) {
                    ropNumber.Number2 = fldData.DefValue;
                }
            }
            if( htFields.ContainsKey( "Number3" ) ) {
                fldData = ( FieldData ) htFields[ "Number3" ];

                if( fldData.DefValue != null ) {
                    ropNumber.Number3 = fldData.DefValue;
                }
            }

			// Registered whether or not any Number field is configured, because ValidateData
			// always looks up "ROPNumber".
			epc = new ErrorProviderControl( this, ropNumber );
			epc.Required = ROPNoRequired;
			epc.FieldName = "Уникален номер";
			errProviders.Add( "ROPNumber", epc );

            if( htFields.ContainsKey( "Value" ) ) {
                fldData = ( FieldData ) htFields[ "Value" ];
                txtValue.Text = fldData.DefValue;

                epc = new ErrorProviderControl( this, txtValue );
                // Decimal makes the provider check the value as a number instead of plain text.
                epc.Decimal = true;
                epc.FieldName = fldData.Name;
                epc.Required = !fldData.Optional;
                errProviders.Add( "Value", epc );
            }
            if( htFields.ContainsKey( "VATValue" ) ) {
                fldData = ( FieldData ) htFields[ "VATValue" ];
                txtVATValue.Text = fldData.DefValue;

                epc = new ErrorProviderControl( this, txtVATValue );
                epc.VAT = true;
                epc.FieldName = fldData.Name;
                epc.Required = !fldData.Optional;
                errProviders.Add( "VATValue", epc );
            }
            // The radio list is bound to tblVAT, so its options, and the index checks in
            // ValidateData, follow the lookup's row order. Its provider sets no Required flag, so
            // the fields that span inputs do the real check.
            if( htFields.ContainsKey( "VAT" ) ) {
                rblVAT = new RadioButtonList( g, 120, 3, this.Font, Align.Left );
                rblVAT.HasClearShort = true;
                rblVAT.Bind( tblVAT, "Key", "Value", null, null );
                pnlAddValue.Controls.Add( rblVAT );
                pnlAddValue.Controls.SetChildIndex( rblVAT, 0 );

                fldData = ( FieldData ) htFields[ "VAT" ];

                epc = new ErrorProviderControl( this, rblVAT );
                epc.FieldName = fldData.Name;
                errProviders.Add( "VAT", epc );
            }
            if( htFields.ContainsKey( "Currency" ) ) {
                fldData = ( FieldData ) htFields[ "Currency" ];

                epc = new ErrorProviderControl( this, valueCurrency );
                epc.FieldName = fldData.Name;
                epc.Required = !fldData.Optional;
                errProviders.Add( "Currency", epc );
            }

            // "ValueAll" has no input control; it collects the errors that span several value
            // fields and is attached to lblSubTitle.
            epc = new ErrorProviderControl( this, null, lblSubTitle );
            errProviders.Add( "ValueAll", epc );
        }

        /// <summary>
        /// Errors are collected rather than stopping at the first one. Every provider validates,
        /// the rules that span fields add custom errors, and only at the end does SetErrors show
        /// them. This lets the user see all problems at once.
        /// </summary>
        public override bool ValidateData() {

            bool retVal = true;

            // Every provider is run even after a failure, so a loop that stopped at the first
            // false would hide later errors.
            foreach( ErrorProviderControl epc in errProviders.Values ) {
                if( !epc.Validate() ) {
                    retVal = false;
                }
            }

            // The decision number and date must both be filled or both be empty. For example,
            // number "12" with an empty date adds the error to the Date provider.
            if( txtNo.Text.Trim().Length > 0 && date.Value.Length == 0 || 
                txtNo.Text.Trim().Length == 0 && date.Value.Length > 0) {
                ( ( ErrorProviderControl ) errProviders[ "Date" ] ).AddCustomError(
                    Resources.ResMan.GetString( "errCtrlPrevProcDateNo" ) );
                retVal = false;
            }

            // These checks read rblVAT directly, so with value controls on they assume the "VAT"
            // field was configured.
            if ( hasValueControls ) {
				bool value = txtValue.Text.Trim().Length > 0;
				bool currency = valueCurrency.Value.Length > 0;
				bool vat = rblVAT.SelectedIndex != -1;

				// The three flags (amount typed, currency chosen, VAT option selected) go to
				// Utils.AllOrNone. A false result adds one combined error under "ValueAll".
				if( !Utils.AllOrNone( value, currency, vat ) ) {
					( ( ErrorProviderControl ) errProviders[ "ValueAll" ] ).AddCustomError(
					    Resources.ResMan.GetString( "errCtrlValueFields" ) );
					retVal = false;
				}

				// The first VAT option must not come with a VAT percentage. Any later option
				// requires one, and a percentage with no option selected is also rejected.
				if( rblVAT.SelectedIndex == 0 && txtVATValue.Text.Trim().Length > 0 ) {
					( ( ErrorProviderControl ) errProviders[ "ValueAll" ] ).AddCustomError(
						Resources.ResMan.GetString( "errCtrlValueExclVAT" ) );
					retVal = false;
				}

				if( rblVAT.SelectedIndex > 0 && txtVATValue.Text.Trim().Length == 0 ) {
					( ( ErrorProviderControl ) errProviders[ "ValueAll" ] ).AddCustomError(
						Resources.ResMan.GetString( "errCtrlValueVAT" ) );
					retVal = false;
				}

				if( txtVATValue.Text.Trim().Length > 0 && rblVAT.SelectedIndex == -1 ) {
					( ( ErrorProviderControl ) errProviders[ "ValueAll" ] ).AddCustomError(
						Resources.ResMan.GetString( "errCtrlValueVATNotSelected" ) );
					retVal = false;
				}
			}

			// With the number required, a partial number fails here and also fails the
			// HasFullValue check below, so it gets two messages.
			if( ROPNoRequired && !ropNumber.HasFullValue ) {
			    ((ErrorProviderControl) errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"), "Уникален номер"));
			    retVal = false;
			}

            // A number that is empty passes both checks below; only one that has been started is
            // checked for format and completeness.
            if( ropNumber.HasValue && !ropNumber.IsValid ) {
                ( ( ErrorProviderControl ) errProviders[ "ROPNumber" ] ).AddCustomError(
                    string.Format(Resources.ResMan.GetString( "errCtrlPublishROPNoFormat" )) );
                retVal = false;
            }
            if( ropNumber.HasValue && !ropNumber.HasFullValue ) {
                ( ( ErrorProviderControl ) errProviders[ "ROPNumber" ] ).AddCustomError(
                    string.Format( Resources.ResMan.GetString( "errCtrlPublishROPNo" ) ) );
                retVal = false;
            }

            // Shows the errors only after all checks are done, so custom errors added above appear
            // together with the providers' own.
            foreach( ErrorProviderControl epc in errProviders.Values ) {
                epc.SetErrors();
            }

            return retVal;

        }

        /// <summary>
        /// Copies each key that is present into its control and ignores missing keys. Unlike
        /// GetData, it does not consult htFields. rblVAT is dereferenced whenever "VAT" is present,
        /// so that key needs the VAT field configured.
        /// </summary>
        public override void SetData( Hashtable htData ) {

            if( htData.ContainsKey( "Value" ) ){
                txtValue.Text = htData[ "Value" ].ToString();
            }

            if( htData.ContainsKey( "Currency" ) ){
                valueCurrency.Value = htData[ "Currency" ].ToString();
            }

            if( htData.ContainsKey( "VAT" ) ){
                // Multi-part VAT values are split with FldDelimiter, while GetData joins them with
                // "^".
                rblVAT.SetSeparatedValue( htData[ "VAT" ].ToString(), FldDelimiter );
            }
			
			if( htData.ContainsKey( "VATValue" ) ) {
				txtVATValue.Text = htData[ "VATValue" ].ToString();
			}

            if( htData.ContainsKey( "Resolution" ) ){
                txtNo.Text = htData[ "Resolution" ].ToString();
            }

            if( htData.ContainsKey( "Date" ) ){
                date.Value = htData[ "Date" ].ToString();
            }

            if( htData.ContainsKey( "Number1" ) ) {
                ropNumber.Number1 = htData[ "Number1" ].ToString();
            }

            if( htData.ContainsKey( "Number2" ) ) {
                ropNumber.Number2 = htData[ "Number2" ].ToString();
            }

            if( htData.ContainsKey( "Number3" ) ) {
                ropNumber.Number3 = htData[ "Number3" ].ToString();
            }
        }

        /// <summary>
        /// Emits only the keys configured in htFields, so a value set through SetData for an
        /// unconfigured key is not returned.
        /// </summary>
        public override Hashtable GetData() {

            Hashtable retVal = new Hashtable();
            if( htFields.ContainsKey( "Value" ) ){
                retVal.Add( "Value", txtValue.Text );
            }
            if( htFields.ContainsKey( "Currency" ) ){
                retVal.Add( "Currency", valueCurrency.Value );
            }
            if( htFields.ContainsKey( "VAT" ) ){
                retVal.Add( "VAT", rblVAT.GetSeparatedValue( "^" ) );
            }
            if( htFields.ContainsKey( "VATValue" ) ) {
                retVal.Add( "VATValue", txtVATValue.Text );
            }
            if( htFields.ContainsKey( "Resolution" ) ){
                retVal.Add( "Resolution", txtNo.Text );
            }
            if( htFields.ContainsKey( "Date" ) ){
                retVal.Add( "Date", date.Value );
            }
            if( htFields.ContainsKey( "Number1" ) ) {
                retVal.Add( "Number1", ropNumber.Number1 );
            }
            if( htFields.ContainsKey( "Number2" ) ) {
                retVal.Add( "Number2", ropNumber.Number2 );
            }
            if( htFields.ContainsKey( "Number3" ) ) {
                retVal.Add( "Number3", ropNumber.Number3 );
            }

            return retVal;
        }

        /// <summary>
        /// Lays out each row from the top: the title, then the number/date row, then the register
        /// row, then the optional value panel. ControlHeight is the running y position and ends as
        /// the total height. The row steps of 33 and the gap of 10 are fixed pixel values.
        /// </summary>
        public override void ControlLoad() {

            ControlHeight = 20;

            Font fontBold = new Font( this.Font, FontStyle.Bold );
            Font fontItalic = new Font( this.Font, FontStyle.Italic );
            int ct;

            int titleWidth = 700;
            // Column widths are percentages of 700. label1Width is 420. label5Width is 20% of the
            // remaining 280, which is 56, and label6Width is 30%, which is 84. So the VAT headers
            // sit at x 420, 476 and 560.
            int label1Width = titleWidth * 60 / 100;
            int label2Width = titleWidth * 10 / 100;
            int label3Width = titleWidth * 10 / 100;
            int label4Width = titleWidth * 20 / 100;
            int label5Width = ( titleWidth - label1Width ) * 20 / 100;
            int label6Width = ( titleWidth - label1Width ) * 30 / 100;

            // The title wraps at 700 pixels, and the measured height lets a multi-line title push
            // the following rows down.
            SizeF titleSize = g.MeasureString( lblTitle.Text, fontBold, titleWidth );
            lblTitle.Font = fontBold;
            lblTitle.Size = new Size( titleWidth, ( int ) titleSize.Height );
            lblTitle.Location = new Point( 20, ControlHeight );

            ControlHeight += lblTitle.Height + 10;

            ct = 20;
            SizeF l1 = g.MeasureString( lblNo.Text, this.Font );
            // The label gets 20 extra pixels of width, but the next control starts only 10 past
            // the text, so the two overlap slightly by design of this layout.
            lblNo.Size = new Size( ( int ) l1.Width + 20, ( int ) l1.Height );
            lblNo.Location = new Point( ct, ControlHeight );
            ct += ( int ) l1.Width + 10;
            txtNo.Location = new Point( ct, ControlHeight );
            ct += txtNo.Width + 10;
            SizeF l2 = g.MeasureString( lblDate.Text, this.Font );
            lblDate.Size = new Size( ( int ) l2.Width + 20, ( int ) l2.Height );
            lblDate.Location = new Point( ct, ControlHeight );
            ct += ( int ) l2.Width + 10;
            date.Location = new Point( ct, ControlHeight );

            ControlHeight += 33;

            ct = 20;
            SizeF l3 = g.MeasureString( lblReg.Text, this.Font );
            lblReg.Size = new Size( ( int ) l3.Width + 20, ( int ) l3.Height );
            lblReg.Location = new Point( ct, ControlHeight );
            ct += ( int ) l3.Width + 10;
            ropNumber.Location = new Point( ct, ControlHeight );

            ControlHeight += 33;

            if( hasValueControls ) {

                // topOffset is a y position inside pnlAddValue, not on this control. The panel's
                // height ends up as 10 + subtitle height + 23 + 33.
                int topOffset = 10;
                SizeF lblSubTitleSize = g.MeasureString( lblSubTitle.Text, fontBold, titleWidth );
                lblSubTitle.Font = fontBold;
                lblSubTitle.Size = new Size( ( int ) lblSubTitleSize.Width, ( int ) lblSubTitleSize.Height );
                lblSubTitle.Location = new Point( 10, topOffset );
                topOffset = topOffset + lblSubTitle.Height;

                lblNoVAT.Location = new Point( label1Width, topOffset );
                lblVAT.Location = new Point( label1Width + label5Width, topOffset );
                lblVATValue.Location = new Point( label1Width + label5Width + label6Width, topOffset );
                topOffset = topOffset + 23;

                int left = 10;
                lblValue.Location = new Point( left, topOffset );
                left = left + lblValue.Width;
                txtValue.Location = new Point( left, topOffset );
                left = left + txtValue.Width;
                valueCurrency.Location = new Point( left, topOffset );
                left = left + valueCurrency.Width;

                // The radio list starts 20 pixels right of the "no VAT" header column. The VAT
                // percentage box lines up with its header at x 560.
                rblVAT.Location = new Point( label1Width + 20, topOffset );
                txtVATValue.Location = new Point( label1Width + label5Width + label6Width, topOffset );


                topOffset = topOffset + 33;

                pnlAddValue.Location = new Point( 10, ControlHeight );
                // The panel is 720 wide, which is the title width plus 20 to cover the 10-pixel
                // margins.
                pnlAddValue.Size = new Size( titleWidth + 20, topOffset );

                ControlHeight += topOffset;

            } else {
                pnlAddValue.Visible = false;
            }

            // Called last so BaseDraw sees the final positions and ControlHeight.
            BaseDraw();
        }

        /// <summary>
        /// Prints the sections top-down inside width minus Offset on each side. After each one,
        /// PrintHeight grows and avHeight shrinks by the printed height. If a section is clipped,
        /// the method returns at once, so later sections and the closing rectangle are not drawn.
        /// </summary>
        public override void Print( Graphics g, Point p, int width, int avHeight, int topOffset ) {

            int workWidth = width - 2 * Offset;

            this.IsClipped = false;
            PrintHeight = 0;

            int lblTitleHeight = Printing.PrintString( g, lblTitle.Text,
                new Rectangle( p.X + Offset, p.Y + Offset, workWidth,
                    avHeight ), LabelFontBold, ref IsClipped );

            PrintHeight += lblTitleHeight;
            avHeight -= lblTitleHeight;

            if( IsClipped ) {
                return;
            }

            // Joins label, number, label and date into one string, so the line wraps as a single
            // paragraph.
            StringBuilder sbNoDate = new StringBuilder();
            sbNoDate.Append( lblNo.Text );
            sbNoDate.Append( " " );
            sbNoDate.Append( Utils.getPrintString( txtNo.Text ) );
            sbNoDate.Append( " " );
            sbNoDate.Append( lblDate.Text );
            sbNoDate.Append( Utils.getPrintString( date.PrintValue ) );

            int noDateHeight = Printing.PrintString( g, sbNoDate.ToString(),
                new Rectangle( p.X + Offset, p.Y + Offset + PrintHeight,
                    workWidth, avHeight), TextFont, ref IsClipped );

            PrintHeight += noDateHeight;
            avHeight -= noDateHeight;

            if( IsClipped ) {
                return;
            }

            StringBuilder sbROP = new StringBuilder();
            sbROP.Append( lblReg.Text );
            sbROP.Append( " " );
            sbROP.Append( Utils.getPrintString( ropNumber.PrintValue.ToString() ) );

            int ropNumberHeight = Printing.PrintString( g, sbROP.ToString(),
                new Rectangle( p.X + Offset, p.Y + Offset + PrintHeight,
                    workWidth, avHeight ), TextFont, ref IsClipped );

            PrintHeight += ropNumberHeight;
            avHeight -= ropNumberHeight;

            if( IsClipped ) {
                return;
            }

            // This separator spans the full width, ignoring Offset, and is drawn even when the
            // value block is hidden.
            g.DrawLine( new Pen( BorderColor, 1f ), p.X,
                p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight );

            if( hasValueControls ) {

                int lblSubTitleHeight = Printing.PrintString( g, lblSubTitle.Text,
                        new Rectangle( p.X + Offset, p.Y + Offset + PrintHeight,
                            workWidth, avHeight ), LabelFontBold, ref IsClipped );

                PrintHeight += lblSubTitleHeight;
                avHeight -= lblSubTitleHeight;

                if( IsClipped ) {
                    return;
                }

                // Print columns as shares of workWidth add up to 100%: 61, 12, 12, 5 and 10. For
                // workWidth 1000 they are 610, 120, 120, 50 and 100. The VAT-percentage header
                // spans the last two columns, which is 150.
                int labelWidth = workWidth * 61 / 100;
                int labelNoVATWidth = workWidth * 12 / 100;
                int labelVATWidth = workWidth * 12 / 100;
                int labelVATTextWidth = workWidth * 5 / 100;
                int labelVATValWidth = workWidth * 10 / 100;

                // Each header cell keeps its own clip flag so that one cell does not mark the
                // others clipped. The three are combined afterwards.
                bool labelNoVATClipped = false;
                bool labelVATClipped = false;
                bool labelVATTextClipped = false;

                int lblNoVATHeight = Printing.PrintString( g, lblNoVAT.Text,
                    new Rectangle( p.X + Offset + labelWidth, p.Y + Offset + PrintHeight,
                        labelNoVATWidth, avHeight ), LabelFont, ref labelNoVATClipped );

                // Any "- " sequence in the label is removed before printing.
                int lblVATHeight = Printing.PrintString( g, lblVAT.Text.Replace("- ",""),
                    new Rectangle( p.X + Offset + labelWidth + labelNoVATWidth, p.Y + Offset + PrintHeight,
                        labelVATWidth, avHeight ), LabelFont, ref labelVATClipped );

                int lblVATTextHeight = Printing.PrintString( g, lblVATValue.Text,
                    new Rectangle( p.X + Offset + labelWidth + labelNoVATWidth + labelVATWidth,
                    p.Y + Offset + PrintHeight, labelVATTextWidth + labelVATValWidth,
                        avHeight ), LabelFont, ref labelVATTextClipped );

                IsClipped = labelNoVATClipped || labelVATClipped || labelVATTextClipped;

                // The header row takes the height of its tallest cell.
                PrintHeight += Utils.Max( lblNoVATHeight, lblVATHeight, lblVATTextHeight );
                avHeight -= Utils.Max( lblNoVATHeight, lblVATHeight, lblVATTextHeight );

                if( IsClipped ) {
                    return;
                }

                bool labelClipped = false;
                bool tableClipped = false;
                bool textBoxClipped = false;

                // The amount and currency go into one text cell in the 61% column, to the left of
                // the VAT columns.
                StringBuilder sbValue = new StringBuilder();
                sbValue.Append( lblValue.Text );
                sbValue.Append( " " );
                sbValue.Append( Utils.getPrintString( txtValue.Text ) );
                sbValue.Append( " " );
                sbValue.Append( valueCurrency.Label );
                sbValue.Append( " " );
                sbValue.Append( Utils.getPrintString( valueCurrency.CurrencyText ) );

                int labelHeight = Printing.PrintString( g, sbValue.ToString(),
                    new Rectangle( p.X + Offset, p.Y + Offset + PrintHeight,
                        labelWidth, avHeight ), TextFont, ref labelClipped );

                ArrayList array = new ArrayList();
                ArrayList selIndexes = new ArrayList();
                ArrayList boldStrings = new ArrayList();

                // Rebuilds the option list from tblVAT in row order. The option whose Key matches
                // rblVAT.Value is marked selected, and IndexOf finds the first equal Value. Rows
                // whose ID is "TEXT", compared case-insensitively, are printed in bold.
                foreach( DataRow dr in tblVAT.Rows ) {
                    array.Add( dr[ "Value" ] );
                    if( this.rblVAT.Value == dr[ "Key" ].ToString() ) {
                        selIndexes.Add( array.IndexOf( dr[ "Value" ] ) );
                    }
                    if( dr[ "ID" ].ToString().ToUpper().Equals( "TEXT" ) ) {
                        boldStrings.Add( dr[ "Value" ] );
                    }
                }

                Printing.PrintButtonList( g, new Rectangle( p.X + Offset + labelWidth,
                    p.Y + Offset + PrintHeight, labelNoVATWidth + labelVATWidth, avHeight ),
                    2, Align.Top, array, selIndexes, boldStrings, -1, null, ref tableClipped );

                // The VAT percentage is printed in the last 10% column, which starts after the 5%
                // share of its header.
                int rblVATHeight = Printing.PrintString( g, txtVATValue.Text,
                    new Rectangle( p.X + Offset + labelWidth + labelNoVATWidth + labelVATWidth + labelVATTextWidth,
                        p.Y + Offset + PrintHeight, labelVATValWidth, avHeight ),
                    TextFont, 1, ref textBoxClipped );

                IsClipped = labelClipped || tableClipped || textBoxClipped;

                // The row height is the larger of the amount text and the VAT percentage text,
                // followed by an Offset gap.
                PrintHeight += Utils.Max( labelHeight, rblVATHeight );
                avHeight -= Utils.Max( labelHeight, rblVATHeight );

                PrintHeight += Offset;
                avHeight -= Offset;

                if( IsClipped ) {
                    return;
                }

            }

            // Adds a bottom margin only when something was printed. The frame then starts at
            // topOffset below p.Y and covers the remaining PrintHeight.
            PrintHeight += PrintHeight > 0 ? Offset : 0;

            Printing.PrintRectangle( g, p.X, p.Y + topOffset, width, PrintHeight - topOffset );

        }

    }
}
