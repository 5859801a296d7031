/*
 * Builds and drives one web screen, UID02203B, that shows APRDTLM detail fields as a form and
 * lists APRDTLM rows in a paged grid. OnInit must run before Render, because it creates the shared
 * StreamContext, reads the request status and login data, lays out the form, the lookup, the
 * custom fields and the grid, and registers them all on one Window. setValue copies control text
 * into the UID02203BE entity, and getValue copies the entity back into the controls and into the
 * shared WebPanels. Render then builds the toolbar, filters the grid by the AP_NO held in the
 * WebPanels and by any lookup text, writes the view codes back into the status, and hands
 * everything to the Window to draw.
 */
namespace Ixlelin.UserPanel
{
  using System;
  using Ixlelin.Framework;
  using Ixlelin.Entity;
  using Ixlelin.Framework.Util;
  using Ixlelin.Framework.UI;
  using Ixlelin.Framework.Business;
  using Dot.StreamObject;
  using System.Collections.Generic;

	public class UID02203BV
	{
		/// <summary>
		/// Used as the source name in every ZZTrace call made by this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02203BV";
  /// <summary>
  /// Passed to the grid as ZZMUKI_EDITION in OnInit.
  /// </summary>
  private const string IXLELIN_EDITION = "MIN";
/// <summary>
/// OnInit replaces this instance with the panels built by dbTab, so a value set earlier through
/// ZZPanels does not last past OnInit.
/// </summary>
private WebPanels objWebPanels = new WebPanels();
			    private XForm oXForm;
private XEventArgs objXEventArgs = new XEventArgs();
/// <summary>
/// Created in OnInit from DbName and then handed to every helper that has a Trans property, so they
/// all share one context.
/// </summary>
private StreamContext Trans;
private ZZDocsPermission _DocsPermission= new ZZDocsPermission();
/// <summary>
/// Request-level status store, filled by OnInit from the HttpContext; Render writes the view status
/// and stage back into it before rendering.
/// </summary>
private XStatus _STATUS_DATA = new XStatus();
/// <summary>
/// Free-text lookup box whose Text, together with _WebOption, decides the extra where clause that
/// Render adds to the grid.
/// </summary>
private WebLookup _WebLookup= new WebLookup();
private WebOption _WebOption= new WebOption();
private Window oWindow = new Window();
			private WebBTNS objWebBTNS = new WebBTNS();
/// <summary>
/// The paged grid of APRDTLM rows, configured in OnInit and filtered and processed in Render.
/// </summary>
private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
			/// <summary>
			/// These read-only captions join the form in OnInit only when the user passes the
			/// SECURITY_CODE access check, and getValue fills them from the entity.
			/// </summary>
			private WebCaption objAPRDTLM_USECURITY_CODE1 = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_CODE2 = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_CODE3 = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_CODE4 = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_CODE5 = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_CODE6 = new WebCaption();
private WebCaption objAPRDTLM_UZADD_DATE = new WebCaption();
private WebCaption objAPRDTLM_UZADD_USER = new WebCaption();
private WebCaption objAPRDTLM_UZCHG_DATE = new WebCaption();
private WebCaption objAPRDTLM_UZCHG_USER = new WebCaption();
private WebCaption objAPRDTLM_USECURITY_RIGHT = new WebCaption();
private WebCaption objAPRDTLM_USTAGE_CODE = new WebCaption();
/// <summary>
/// Hidden box added to the form in every case, at Index 102002, just after AP_NO.
/// </summary>
private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
private WebCaption objAPRDTLM_XUID_CODE = new WebCaption();
/// <summary>
/// Collects every custom-field control made in OnInit, in the order the custom-field rows were
/// returned.
/// </summary>
private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Handed to the Window just before rendering.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _ATVT_CODE = "";
		/// <summary>
		/// Screen identifier, reassigned to the same literal at the start of OnInit and used as the
		/// key for captions, permissions, dependencies and custom fields.
		/// </summary>
		private string UID_CODE = "UID02203B";
private string _DbName  = "";
/// <summary>
/// Starts as "NONE" and changes only through the DATA_STATUS_CODE property; the toolbars in Render
/// take the entity's DATA_STATUS_CODE instead.
/// </summary>
private string _DATA_STATUS_CODE = "NONE";
private string _LOGON_LANG = "";
private string _ZZLiveBlock = "";
private string _ZZEventOpts = "";
private string _ZZVIEW_STATUS_CODE = "";
private string _ZZVIEW_STAGEU_CODE = "";
private string _ZZEventStatus = "";
private string _ZZEventStage = "";
private string _ZZEventArgs = "";
private string _ZZLOGON_ID = "";
private	XConvert _Convert = new XConvert();
private	ZZCaptions _Captions= new ZZCaptions();
		/// <summary>
		/// The record both setValue and getValue work on; the Entity property can replace it.
		/// </summary>
		private UID02203BE _UID02203BEntity = new UID02203BE();
		private Ixlelin.Framework.UI.WebTextBox objAPRDTLM_AP_NO = new Ixlelin.Framework.UI.WebTextBox();
private Ixlelin.Framework.UI.WebTextBox objAPRDTLM_AP_DT = new Ixlelin.Framework.UI.WebTextBox();
private Ixlelin.Framework.UI.WebDigitBox objAPRDTLM_SERIAL_NO = new Ixlelin.Framework.UI.WebDigitBox();
private Ixlelin.Framework.UI.WebTextBox objAPRDTLM_CCY_CODE = new Ixlelin.Framework.UI.WebTextBox();private Ixlelin.Framework.UI.WebBrowser objAPRDTLM_CCY_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
private Ixlelin.Framework.UI.WebFloatBox objAPRDTLM_XCHG_RATE = new Ixlelin.Framework.UI.WebFloatBox();
private Ixlelin.Framework.UI.WebTextBox objAPRDTLM_ACC_CODE = new Ixlelin.Framework.UI.WebTextBox();private Ixlelin.Framework.UI.WebBrowser objAPRDTLM_ACC_CODEBrw = new Ixlelin.Framework.UI.WebBrowser();
private Ixlelin.Framework.UI.WebTextBox objVARIABLE_ACC_NAME01 = new Ixlelin.Framework.UI.WebTextBox();
private Ixlelin.Framework.UI.WebTextBox objAPRDTLM_SIGN_CODE = new Ixlelin.Framework.UI.WebTextBox();
private Ixlelin.Framework.UI.WebFloatBox objAPRDTLM_AP_CCY_AMT = new Ixlelin.Framework.UI.WebFloatBox();
private Ixlelin.Framework.UI.WebFloatBox objAPRDTLM_AP_DET_AMT = new Ixlelin.Framework.UI.WebFloatBox();
private Ixlelin.Framework.UI.WebMemoBox objAPRDTLM_AP_RMKS = new Ixlelin.Framework.UI.WebMemoBox();
private Ixlelin.Framework.UI.WebFloatBox objVARIABLE_AP_DR_AMT = new Ixlelin.Framework.UI.WebFloatBox();
private Ixlelin.Framework.UI.WebFloatBox objVARIABLE_AP_CR_AMT = new Ixlelin.Framework.UI.WebFloatBox();
private Ixlelin.Framework.UI.WebFloatBox objVARIABLE_DIFF_DET_AMT = new Ixlelin.Framework.UI.WebFloatBox();


		public UID02203BV()
		{
    }

    /// <summary>
    /// Reads every editable control into the entity through XConvert, converting to string, int or
    /// decimal to match each entity field's type.
    /// </summary>
    public void setValue(){
            _UID02203BEntity.AP_NO = _Convert.ToString(objAPRDTLM_AP_NO.Text);
						_UID02203BEntity.AP_DT = _Convert.ToString(objAPRDTLM_AP_DT.Text);
						// When the status entry IsPostBack is empty and the request carries a
						// non-empty lnk_APRDTLM_AP_DT, that value replaces the AP_DT just read
						// from its hidden control, so AP_DT can arrive through the request.
						if(_STATUS_DATA["IsPostBack"]==""){
						    if(ZZGeneral.XRequest("lnk_APRDTLM_AP_DT") != ""){
						       _UID02203BEntity.AP_DT=ZZGeneral.XRequest("lnk_APRDTLM_AP_DT");
						    }
						}
						// SERIAL_NO goes through ToInt and the amounts and rate go through
						// ToDecimal, so the result for blank or malformed text depends on
						// XConvert.
						_UID02203BEntity.SERIAL_NO = _Convert.ToInt(objAPRDTLM_SERIAL_NO.Text);
						_UID02203BEntity.CCY_CODE = _Convert.ToString(objAPRDTLM_CCY_CODE.Text);
						_UID02203BEntity.XCHG_RATE = _Convert.ToDecimal(objAPRDTLM_XCHG_RATE.Text);
						_UID02203BEntity.ACC_CODE = _Convert.ToString(objAPRDTLM_ACC_CODE.Text);
						_UID02203BEntity.ACC_NAME01 = _Convert.ToString(objVARIABLE_ACC_NAME01.Text);
						_UID02203BEntity.SIGN_CODE = _Convert.ToString(objAPRDTLM_SIGN_CODE.Text);
						_UID02203BEntity.AP_CCY_AMT = _Convert.ToDecimal(objAPRDTLM_AP_CCY_AMT.Text);
						_UID02203BEntity.AP_DET_AMT = _Convert.ToDecimal(objAPRDTLM_AP_DET_AMT.Text);
						_UID02203BEntity.AP_RMKS = _Convert.ToString(objAPRDTLM_AP_RMKS.Text);
						_UID02203BEntity.AP_DR_AMT = _Convert.ToDecimal(objVARIABLE_AP_DR_AMT.Text);
						_UID02203BEntity.AP_CR_AMT = _Convert.ToDecimal(objVARIABLE_AP_CR_AMT.Text);
						_UID02203BEntity.DIFF_DET_AMT = _Convert.ToDecimal(objVARIABLE_DIFF_DET_AMT.Text);
		}
    /// <summary>
    /// Writes the entity into the screen: first AP_NO and AP_DT into the shared panels under the
    /// UID02203B key, then each form control, then the audit and security captions.
    /// </summary>
    public void getValue(){
       objWebPanels["UID02203B","XAP_NO"]=_Convert.ToString(_UID02203BEntity.AP_NO);
						 objWebPanels["UID02203B","XAP_DT"]=_Convert.ToString(_UID02203BEntity.AP_DT);
        objAPRDTLM_AP_NO.Text = _Convert.ToString(_UID02203BEntity.AP_NO);
						objAPRDTLM_AP_DT.Text = _Convert.ToString(_UID02203BEntity.AP_DT);
						objAPRDTLM_SERIAL_NO.Text = _Convert.ToString(_UID02203BEntity.SERIAL_NO);
						objAPRDTLM_CCY_CODE.Text = _Convert.ToString(_UID02203BEntity.CCY_CODE);
						objAPRDTLM_XCHG_RATE.Text = _Convert.ToString(_UID02203BEntity.XCHG_RATE);
						objAPRDTLM_ACC_CODE.Text = _Convert.ToString(_UID02203BEntity.ACC_CODE);
						objVARIABLE_ACC_NAME01.Text = _Convert.ToString(_UID02203BEntity.ACC_NAME01);
						objAPRDTLM_SIGN_CODE.Text = _Convert.ToString(_UID02203BEntity.SIGN_CODE);
						objAPRDTLM_AP_CCY_AMT.Text = _Convert.ToString(_UID02203BEntity.AP_CCY_AMT);
						objAPRDTLM_AP_DET_AMT.Text = _Convert.ToString(_UID02203BEntity.AP_DET_AMT);
						objAPRDTLM_AP_RMKS.Text = _Convert.ToString(_UID02203BEntity.AP_RMKS);
						objVARIABLE_AP_DR_AMT.Text = _Convert.ToString(_UID02203BEntity.AP_DR_AMT);
						objVARIABLE_AP_CR_AMT.Text = _Convert.ToString(_UID02203BEntity.AP_CR_AMT);
						objVARIABLE_DIFF_DET_AMT.Text = _Convert.ToString(_UID02203BEntity.DIFF_DET_AMT);
        // These captions take the entity strings directly, without XConvert; only USECURITY_RIGHT
        // is turned into text with ToString.
        objAPRDTLM_USECURITY_CODE1.Text = _UID02203BEntity.USECURITY_CODE1;
						objAPRDTLM_USECURITY_CODE2.Text = _UID02203BEntity.USECURITY_CODE2;
						objAPRDTLM_USECURITY_CODE3.Text = _UID02203BEntity.USECURITY_CODE3;
						objAPRDTLM_USECURITY_CODE4.Text = _UID02203BEntity.USECURITY_CODE4;
						objAPRDTLM_USECURITY_CODE5.Text = _UID02203BEntity.USECURITY_CODE5;
						objAPRDTLM_USECURITY_CODE6.Text = _UID02203BEntity.USECURITY_CODE6;
						objAPRDTLM_USECURITY_RIGHT.Text = _UID02203BEntity.USECURITY_RIGHT.ToString();
						objAPRDTLM_UZADD_DATE.Text = _UID02203BEntity.UZADD_DATE;
						objAPRDTLM_UZADD_USER.Text = _UID02203BEntity.UZADD_USER;
						objAPRDTLM_UZCHG_DATE.Text = _UID02203BEntity.UZCHG_DATE;
						objAPRDTLM_UZCHG_USER.Text = _UID02203BEntity.UZCHG_USER;
    }

    /// <summary>
    /// Takes its steps in a fixed order: status and login data first, then Trans, captions and
    /// panels, then the lookup, the form controls, the custom fields, the permission-gated captions
    /// and the dependencies, then the grid, and finally Window.OnInit once every part is
    /// registered.
    /// </summary>
    public void OnInit(System.Web.HttpContext objHttpContext)
		{
		//-------------------------------------------------- Initialization ---
		UID_CODE  = "UID02203B";
		//------------- StreamObject       ---
DbName = ZZGeneral.DbName();
    // The status must be loaded before the reads below, which copy the event and view values from
    // it into this object's properties.
    _STATUS_DATA.OnInit(objHttpContext);
		_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
    _STATUS_DATA["ZZUSQL_CODE"]="QID02203B";
	// These values come back on the next request because Render writes ZZVIEW_STATUS_CODE and
	// ZZVIEW_STAGEU_CODE into the same status store.
	ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
	ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
	LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
	ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
	ZZEventStage = _STATUS_DATA["ZZEventStage"];
	ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
	ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
	ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
	// Built here because DbName was only set a few lines earlier; everything configured after this
	// line shares this context.
	Trans = new StreamContext(DbName);
		ZZTrace.Debug(ZFILE_NAME,"...123456...---"+ZZLiveBlock);

   // The login ID is read from the live block named by ZZLiveBlock in the XLiveManagement
   // singleton, after that singleton is pointed at this DbName.
   XLiveManagement DB_Center = XLiveManagement.getInstance();DB_Center.DbName = DbName;
	ZZLOGON_ID = DB_Center[ZZLiveBlock].getValue("LOGON_ID");
	// The language stored in the status takes priority, and the live block's LOGON_LANG is used
	// only when the status gives none.
	if(LOGON_LANG == ""){
	    LOGON_LANG = DB_Center[ZZLiveBlock].getValue("LOGON_LANG");
	}
	//--------------------------------------------------------------------
	_Convert.ZZLiveBlock = ZZLiveBlock;
	_Convert.Trans = Trans;
  // A fresh ZZCaptions replaces the one from the field initializer so it carries this DbName
  // before LoadCaption runs.
  _Captions = new ZZCaptions();_Captions.DbName = DbName;
		_DocsPermission.Trans = Trans;
		// dbTab builds the WebPanels for this screen ID, and the Window is given those same
		// panels, so the panel values that getValue and Render use are the ones the Window sees.
		Ixlelin.Framework.UI.dbTab objDbTab = new Ixlelin.Framework.UI.dbTab();
		objDbTab.UID_CODE = UID_CODE;objDbTab.Trans = Trans;
		objDbTab.Create();
		objWebPanels = objDbTab.Panels;
		oWindow.AddPanels(objWebPanels);
		oWindow.Trans = Trans;
		oWindow.ZZLiveBlock = ZZLiveBlock;
		oWindow.LOGON_LANG = LOGON_LANG;
		//--------
		ZZSetting objSetting = new ZZSetting();objSetting.Trans = Trans;
		//--------- 言語区分に従ってキャプションを作る --
    _Captions.LoadCaption();    
  	//--------------------------------------------
		_WebOption.Name = "Txt_Quick_Field";
		// The option list starts in VIEW status; when the any-column setting is on, it switches to
		// HIDDEN below.
		_WebOption.STATUS_CODE = "VIEW";
		_WebOption.VIEW_STATUS_CODE = "VIEW";
    	// Reads ZZLOOKUP_ANY_COLUMN through ZZSetting, passing "YES" as the second argument.
    	bool _LOOKUP_ANY_COLUMN  = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
		//--------------------------------------------
		if(_LOOKUP_ANY_COLUMN){
		   // Placed first in the list, so it comes before the single-column choices; Render treats
		   // this exact value as a search over all six listed columns.
		   _WebOption.Add("ZZLOOKUP_ANY_COLUMN",_Captions.Caption(UID_CODE,"lbl_ZZLOOKUP_ANY_COLUMN"));
		_WebOption.STATUS_CODE = "HIDDEN";
		_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
		}
// Each option value is a table.column name that Render passes to AddXWhereClause when the user
// picks it.
_WebOption.Add("APRDTLM.AP_NO",_Captions.Caption(UID_CODE,"lbl_AP_NO"));
						_WebOption.Add("APRDTLM.AP_DT",_Captions.Caption(UID_CODE,"lbl_AP_DT"));
						_WebOption.Add("APRDTLM.CCY_CODE",_Captions.Caption(UID_CODE,"lbl_CCY_CODE"));
						_WebOption.Add("APRDTLM.ACC_CODE",_Captions.Caption(UID_CODE,"lbl_ACC_CODE"));
						_WebOption.Add("APRDTLM.SIGN_CODE",_Captions.Caption(UID_CODE,"lbl_SIGN_CODE"));
						_WebOption.Add("APRDTLM.AP_RMKS",_Captions.Caption(UID_CODE,"lbl_AP_RMKS"));
		// The lookup is bound to the query code QDD02203B and carries the option list, so the
		// Window gets both pieces through AddLookUp.
		_WebLookup.UGET_CODE ="QDD02203B";
		_WebLookup.Trans = Trans;
		_WebLookup.DbName = DbName;
  _WebLookup.XWebOption = _WebOption;
  oWindow.AddLookUp(_WebLookup);
		//--------------------------------------------
		XOption pkOption = new XOption();
		pkOption.UID_CODE = UID_CODE;
		pkOption.Trans = Trans;
  XDepend xdep = new XDepend();
  xdep.UID_CODE = UID_CODE;xdep.Trans = Trans;
		//--------------------------------------------
		ZZCDF ZZCDFS = new ZZCDF();
		ZZCDFS.UID_CODE = UID_CODE;ZZCDFS.Trans = Trans;
		//------------- 建立畫面    --- ---
		oXForm = new XForm();
		// Each fixed control gets a Name of the form Txt_ plus its table and column, a Length, a
		// Decimal_Point, a STATUS_CODE, a Compulsory flag and an Index; NEW_LINE false keeps a
		// control on the previous control's line, as SERIAL_NO does.
		oXForm.UID_CODE = UID_CODE;oXForm.DbName = DbName;
									// AP_NO is compulsory, but its STATUS_CODE is empty, unlike
									// the fields marked "ADDNEW,UPDATE".
									objAPRDTLM_AP_NO.Name = "Txt_APRDTLM_AP_NO";objAPRDTLM_AP_NO.OnBlurEvents = "";objAPRDTLM_AP_NO.Length = 12;objAPRDTLM_AP_NO.Height = 0;objAPRDTLM_AP_NO.Decimal_Point = 0;objAPRDTLM_AP_NO.STATUS_CODE = "";objAPRDTLM_AP_NO.Compulsory = true;objAPRDTLM_AP_NO.Caption = _Captions.Caption(UID_CODE,"lbl_AP_NO");objAPRDTLM_AP_NO.COLSPAN = 1;objAPRDTLM_AP_NO.ROWSPAN = 1;objAPRDTLM_AP_NO.Index = 102000;objAPRDTLM_AP_NO.NEW_LINE = true;objAPRDTLM_AP_NO.NEW_CELL = true;objAPRDTLM_AP_NO.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_AP_NO);
// AP_DT is hidden; its value reaches the entity either from this hidden control or from the
// request value handled in setValue.
objAPRDTLM_AP_DT.Name = "Txt_APRDTLM_AP_DT";objAPRDTLM_AP_DT.OnBlurEvents = "";objAPRDTLM_AP_DT.Length = 12;objAPRDTLM_AP_DT.Height = 0;objAPRDTLM_AP_DT.Decimal_Point = 0;objAPRDTLM_AP_DT.STATUS_CODE = "HIDDEN";objAPRDTLM_AP_DT.Compulsory = false;objAPRDTLM_AP_DT.Caption = _Captions.Caption(UID_CODE,"lbl_AP_DT");objAPRDTLM_AP_DT.COLSPAN = 1;objAPRDTLM_AP_DT.ROWSPAN = 1;objAPRDTLM_AP_DT.Index = 103000;objAPRDTLM_AP_DT.NEW_LINE = true;objAPRDTLM_AP_DT.NEW_CELL = true;objAPRDTLM_AP_DT.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_AP_DT);
objAPRDTLM_SERIAL_NO.Name = "Txt_APRDTLM_SERIAL_NO";objAPRDTLM_SERIAL_NO.OnBlurEvents = "";objAPRDTLM_SERIAL_NO.Length = 10;objAPRDTLM_SERIAL_NO.Height = 0;objAPRDTLM_SERIAL_NO.Decimal_Point = 0;objAPRDTLM_SERIAL_NO.STATUS_CODE = "";objAPRDTLM_SERIAL_NO.Compulsory = false;objAPRDTLM_SERIAL_NO.Caption = _Captions.Caption(UID_CODE,"lbl_SERIAL_NO");objAPRDTLM_SERIAL_NO.COLSPAN = 1;objAPRDTLM_SERIAL_NO.ROWSPAN = 1;objAPRDTLM_SERIAL_NO.Index = 104000;objAPRDTLM_SERIAL_NO.NEW_LINE = false;objAPRDTLM_SERIAL_NO.NEW_CELL = true;objAPRDTLM_SERIAL_NO.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_SERIAL_NO);
// CCY_CODE accepts 3 characters and is compulsory.
objAPRDTLM_CCY_CODE.Name = "Txt_APRDTLM_CCY_CODE";objAPRDTLM_CCY_CODE.OnBlurEvents = "";objAPRDTLM_CCY_CODE.Length = 3;objAPRDTLM_CCY_CODE.Height = 0;objAPRDTLM_CCY_CODE.Decimal_Point = 0;objAPRDTLM_CCY_CODE.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_CCY_CODE.Compulsory = true;objAPRDTLM_CCY_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_CCY_CODE");objAPRDTLM_CCY_CODE.COLSPAN = 1;objAPRDTLM_CCY_CODE.ROWSPAN = 1;objAPRDTLM_CCY_CODE.Index = 105000;objAPRDTLM_CCY_CODE.NEW_LINE = true;objAPRDTLM_CCY_CODE.NEW_CELL = true;objAPRDTLM_CCY_CODE.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_CCY_CODE);

// The browser picks CCYRTBM.CCY_CODE through UGET0074A; after both assignments the blur handler in
// place is the VIEW refresh for Txt_APRDTLM_CCY_CODE.
objAPRDTLM_CCY_CODE.Browser = objAPRDTLM_CCY_CODEBrw;
objAPRDTLM_CCY_CODEBrw.UGET_CODE = "UGET0074A";
objAPRDTLM_CCY_CODEBrw.Data_Viewer = "";
objAPRDTLM_CCY_CODEBrw.ACTIVE_FIELD = "CCYRTBM.CCY_CODE";
objAPRDTLM_CCY_CODE.OnBlurEvents = "RefreshData('UGET0074A','XREF','Txt_APRDTLM_CCY_CODE');";
objAPRDTLM_CCY_CODE.OnBlurEvents  = "RefreshData('UGET0074A','VIEW','Txt_APRDTLM_CCY_CODE');";
objAPRDTLM_CCY_CODE.UGET_CODE  = "UGET0074A";
// XCHG_RATE keeps 5 decimal places in an 18-character box.
objAPRDTLM_XCHG_RATE.Name = "Txt_APRDTLM_XCHG_RATE";objAPRDTLM_XCHG_RATE.OnBlurEvents = "";objAPRDTLM_XCHG_RATE.Length = 18;objAPRDTLM_XCHG_RATE.Height = 0;objAPRDTLM_XCHG_RATE.Decimal_Point = 5;objAPRDTLM_XCHG_RATE.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_XCHG_RATE.Compulsory = true;objAPRDTLM_XCHG_RATE.Caption = _Captions.Caption(UID_CODE,"lbl_XCHG_RATE");objAPRDTLM_XCHG_RATE.COLSPAN = 1;objAPRDTLM_XCHG_RATE.ROWSPAN = 1;objAPRDTLM_XCHG_RATE.Index = 106000;objAPRDTLM_XCHG_RATE.NEW_LINE = false;objAPRDTLM_XCHG_RATE.NEW_CELL = true;objAPRDTLM_XCHG_RATE.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_XCHG_RATE);
objAPRDTLM_ACC_CODE.Name = "Txt_APRDTLM_ACC_CODE";objAPRDTLM_ACC_CODE.OnBlurEvents = "";objAPRDTLM_ACC_CODE.Length = 18;objAPRDTLM_ACC_CODE.Height = 0;objAPRDTLM_ACC_CODE.Decimal_Point = 0;objAPRDTLM_ACC_CODE.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_ACC_CODE.Compulsory = true;objAPRDTLM_ACC_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_ACC_CODE");objAPRDTLM_ACC_CODE.COLSPAN = 1;objAPRDTLM_ACC_CODE.ROWSPAN = 1;objAPRDTLM_ACC_CODE.Index = 107000;objAPRDTLM_ACC_CODE.NEW_LINE = true;objAPRDTLM_ACC_CODE.NEW_CELL = true;objAPRDTLM_ACC_CODE.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_ACC_CODE);

// Same wiring as CCY_CODE, with UGET0072A and the active field ACCDTBM.ACC_CODE.
objAPRDTLM_ACC_CODE.Browser = objAPRDTLM_ACC_CODEBrw;
objAPRDTLM_ACC_CODEBrw.UGET_CODE = "UGET0072A";
objAPRDTLM_ACC_CODEBrw.Data_Viewer = "";
objAPRDTLM_ACC_CODEBrw.ACTIVE_FIELD = "ACCDTBM.ACC_CODE";
objAPRDTLM_ACC_CODE.OnBlurEvents = "RefreshData('UGET0072A','XREF','Txt_APRDTLM_ACC_CODE');";
objAPRDTLM_ACC_CODE.OnBlurEvents  = "RefreshData('UGET0072A','VIEW','Txt_APRDTLM_ACC_CODE');";
objAPRDTLM_ACC_CODE.UGET_CODE  = "UGET0072A";
// ACC_NAME01 spans 4 columns and stays on the ACC_CODE line, and setValue reads it back into the
// entity like the APRDTLM fields.
objVARIABLE_ACC_NAME01.Name = "Txt_VARIABLE_ACC_NAME01";objVARIABLE_ACC_NAME01.OnBlurEvents = "";objVARIABLE_ACC_NAME01.Length = 40;objVARIABLE_ACC_NAME01.Height = 0;objVARIABLE_ACC_NAME01.Decimal_Point = 0;objVARIABLE_ACC_NAME01.STATUS_CODE = "";objVARIABLE_ACC_NAME01.Compulsory = false;objVARIABLE_ACC_NAME01.Caption = _Captions.Caption(UID_CODE,"lbl_ACC_NAME01");objVARIABLE_ACC_NAME01.COLSPAN = 4;objVARIABLE_ACC_NAME01.ROWSPAN = 1;objVARIABLE_ACC_NAME01.Index = 108000;objVARIABLE_ACC_NAME01.NEW_LINE = false;objVARIABLE_ACC_NAME01.NEW_CELL = true;objVARIABLE_ACC_NAME01.LINE_REVEAL = false;
		oXForm.AddObject(objVARIABLE_ACC_NAME01);
objAPRDTLM_SIGN_CODE.Name = "Txt_APRDTLM_SIGN_CODE";objAPRDTLM_SIGN_CODE.OnBlurEvents = "";objAPRDTLM_SIGN_CODE.Length = 2;objAPRDTLM_SIGN_CODE.Height = 0;objAPRDTLM_SIGN_CODE.Decimal_Point = 0;objAPRDTLM_SIGN_CODE.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_SIGN_CODE.Compulsory = true;objAPRDTLM_SIGN_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_SIGN_CODE");objAPRDTLM_SIGN_CODE.COLSPAN = 1;objAPRDTLM_SIGN_CODE.ROWSPAN = 1;objAPRDTLM_SIGN_CODE.Index = 109000;objAPRDTLM_SIGN_CODE.NEW_LINE = true;objAPRDTLM_SIGN_CODE.NEW_CELL = true;objAPRDTLM_SIGN_CODE.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_SIGN_CODE);
			// Instead of a UGET code, SIGN_CODE uses the literal "{D,C}" both in its refresh call
			// and as its UGET_CODE.
			objAPRDTLM_SIGN_CODE.OnBlurEvents = "RefreshData('{D,C}','XREF','Txt_APRDTLM_SIGN_CODE');";objAPRDTLM_SIGN_CODE.UGET_CODE = "{D,C}";
objAPRDTLM_AP_CCY_AMT.Name = "Txt_APRDTLM_AP_CCY_AMT";objAPRDTLM_AP_CCY_AMT.OnBlurEvents = "";objAPRDTLM_AP_CCY_AMT.Length = 18;objAPRDTLM_AP_CCY_AMT.Height = 0;objAPRDTLM_AP_CCY_AMT.Decimal_Point = 2;objAPRDTLM_AP_CCY_AMT.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_AP_CCY_AMT.Compulsory = true;objAPRDTLM_AP_CCY_AMT.Caption = _Captions.Caption(UID_CODE,"lbl_AP_CCY_AMT");objAPRDTLM_AP_CCY_AMT.COLSPAN = 1;objAPRDTLM_AP_CCY_AMT.ROWSPAN = 1;objAPRDTLM_AP_CCY_AMT.Index = 110000;objAPRDTLM_AP_CCY_AMT.NEW_LINE = false;objAPRDTLM_AP_CCY_AMT.NEW_CELL = true;objAPRDTLM_AP_CCY_AMT.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_AP_CCY_AMT);
objAPRDTLM_AP_DET_AMT.Name = "Txt_APRDTLM_AP_DET_AMT";objAPRDTLM_AP_DET_AMT.OnBlurEvents = "";objAPRDTLM_AP_DET_AMT.Length = 18;objAPRDTLM_AP_DET_AMT.Height = 0;objAPRDTLM_AP_DET_AMT.Decimal_Point = 0;objAPRDTLM_AP_DET_AMT.STATUS_CODE = "";objAPRDTLM_AP_DET_AMT.Compulsory = false;objAPRDTLM_AP_DET_AMT.Caption = _Captions.Caption(UID_CODE,"lbl_AP_DET_AMT");objAPRDTLM_AP_DET_AMT.COLSPAN = 1;objAPRDTLM_AP_DET_AMT.ROWSPAN = 1;objAPRDTLM_AP_DET_AMT.Index = 111000;objAPRDTLM_AP_DET_AMT.NEW_LINE = false;objAPRDTLM_AP_DET_AMT.NEW_CELL = true;objAPRDTLM_AP_DET_AMT.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_AP_DET_AMT);
// The remarks box spans 8 columns and starts its own line.
objAPRDTLM_AP_RMKS.Name = "Txt_APRDTLM_AP_RMKS";objAPRDTLM_AP_RMKS.OnBlurEvents = "";objAPRDTLM_AP_RMKS.Length = 80;objAPRDTLM_AP_RMKS.Height = 0;objAPRDTLM_AP_RMKS.Decimal_Point = 0;objAPRDTLM_AP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";objAPRDTLM_AP_RMKS.Compulsory = false;objAPRDTLM_AP_RMKS.Caption = _Captions.Caption(UID_CODE,"lbl_AP_RMKS");objAPRDTLM_AP_RMKS.COLSPAN = 8;objAPRDTLM_AP_RMKS.ROWSPAN = 1;objAPRDTLM_AP_RMKS.Index = 119000;objAPRDTLM_AP_RMKS.NEW_LINE = true;objAPRDTLM_AP_RMKS.NEW_CELL = true;objAPRDTLM_AP_RMKS.LINE_REVEAL = false;
		oXForm.AddObject(objAPRDTLM_AP_RMKS);
// Among the fixed controls, only AP_DR_AMT sets LINE_REVEAL to true; it starts the last line, and
// CR_AMT and DIFF_DET_AMT follow on that line.
objVARIABLE_AP_DR_AMT.Name = "Txt_VARIABLE_AP_DR_AMT";objVARIABLE_AP_DR_AMT.OnBlurEvents = "";objVARIABLE_AP_DR_AMT.Length = 10;objVARIABLE_AP_DR_AMT.Height = 0;objVARIABLE_AP_DR_AMT.Decimal_Point = 2;objVARIABLE_AP_DR_AMT.STATUS_CODE = "";objVARIABLE_AP_DR_AMT.Compulsory = false;objVARIABLE_AP_DR_AMT.Caption = _Captions.Caption(UID_CODE,"lbl_AP_DR_AMT");objVARIABLE_AP_DR_AMT.COLSPAN = 1;objVARIABLE_AP_DR_AMT.ROWSPAN = 1;objVARIABLE_AP_DR_AMT.Index = 120000;objVARIABLE_AP_DR_AMT.NEW_LINE = true;objVARIABLE_AP_DR_AMT.NEW_CELL = true;objVARIABLE_AP_DR_AMT.LINE_REVEAL = true;
		oXForm.AddObject(objVARIABLE_AP_DR_AMT);
objVARIABLE_AP_CR_AMT.Name = "Txt_VARIABLE_AP_CR_AMT";objVARIABLE_AP_CR_AMT.OnBlurEvents = "";objVARIABLE_AP_CR_AMT.Length = 10;objVARIABLE_AP_CR_AMT.Height = 0;objVARIABLE_AP_CR_AMT.Decimal_Point = 2;objVARIABLE_AP_CR_AMT.STATUS_CODE = "";objVARIABLE_AP_CR_AMT.Compulsory = false;objVARIABLE_AP_CR_AMT.Caption = _Captions.Caption(UID_CODE,"lbl_AP_CR_AMT");objVARIABLE_AP_CR_AMT.COLSPAN = 1;objVARIABLE_AP_CR_AMT.ROWSPAN = 1;objVARIABLE_AP_CR_AMT.Index = 121000;objVARIABLE_AP_CR_AMT.NEW_LINE = false;objVARIABLE_AP_CR_AMT.NEW_CELL = true;objVARIABLE_AP_CR_AMT.LINE_REVEAL = false;
		oXForm.AddObject(objVARIABLE_AP_CR_AMT);
objVARIABLE_DIFF_DET_AMT.Name = "Txt_VARIABLE_DIFF_DET_AMT";objVARIABLE_DIFF_DET_AMT.OnBlurEvents = "";objVARIABLE_DIFF_DET_AMT.Length = 10;objVARIABLE_DIFF_DET_AMT.Height = 0;objVARIABLE_DIFF_DET_AMT.Decimal_Point = 2;objVARIABLE_DIFF_DET_AMT.STATUS_CODE = "";objVARIABLE_DIFF_DET_AMT.Compulsory = false;objVARIABLE_DIFF_DET_AMT.Caption = _Captions.Caption(UID_CODE,"lbl_DIFF_DET_AMT");objVARIABLE_DIFF_DET_AMT.COLSPAN = 1;objVARIABLE_DIFF_DET_AMT.ROWSPAN = 1;objVARIABLE_DIFF_DET_AMT.Index = 122000;objVARIABLE_DIFF_DET_AMT.NEW_LINE = false;objVARIABLE_DIFF_DET_AMT.NEW_CELL = true;objVARIABLE_DIFF_DET_AMT.LINE_REVEAL = false;
		oXForm.AddObject(objVARIABLE_DIFF_DET_AMT);
		// Loads the custom-field rows for this screen; each row becomes one extra control added
		// after the fixed ones.
		ZZCDFS.Process();
		AComponent ctmCDF;
foreach(VContexts ZZCDFElect in ZZCDFS.ZZCDFS) {

    // CDF_TP_CODE "D" gives a date box, "L" a check box and "N" a float box; any other code,
    // including an empty one, gives a text box.
    if(ZZCDFElect.getValue("CDF_TP_CODE") == "D"){
								ctmCDF = new Ixlelin.Framework.UI.WebDateBox();
    }else if(ZZCDFElect.getValue("CDF_TP_CODE") == "L"){
									ctmCDF = new Ixlelin.Framework.UI.WebCheckBox();
    }else if(ZZCDFElect.getValue("CDF_TP_CODE") == "N")	{
								ctmCDF = new Ixlelin.Framework.UI.WebFloatBox();
    }else{
						ctmCDF = new Ixlelin.Framework.UI.WebTextBox();
    }
						// For example, a row with CDF_CODE "X1" yields a control named Txt_CDF_X1.
						ctmCDF.Name = "Txt_CDF_"+ZZCDFElect.getValue("CDF_CODE");
						ctmCDF.Length = ZZCDFElect.getInteger("CDF_LENGTH");
						ctmCDF.Height = 1 ;
						ctmCDF.Decimal_Point = ZZCDFElect.getInteger("DECIMAL_POINT");
						ctmCDF.STATUS_CODE = ZZCDFElect.getValue("STATUS_CODE");
						// Compulsory is the inverse of COLUMN_NULLABLE, so a non-nullable column
						// becomes a required input.
						ctmCDF.Compulsory  = ! ZZCDFElect.getBoolean("COLUMN_NULLABLE");
      // A non-empty LABEL_ID is resolved through the caption table; otherwise CDF_NAME01 is shown
      // as it is.
      if(ZZCDFElect.getValue("LABEL_ID") != ""){
          ctmCDF.Caption = _Captions.Caption(UID_CODE,ZZCDFElect.getValue("LABEL_ID"));
      }else{
						ctmCDF.Caption = ZZCDFElect.getValue("CDF_NAME01");
      }
						ctmCDF.COLSPAN = 1;
						ctmCDF.ROWSPAN = 1 ;
						// The row's ORDINAL becomes the Index, so it is the ORDINAL value that
						// places a custom field among the fixed controls indexed 102000 to 122000.
						ctmCDF.Index = ZZCDFElect.getInteger("ORDINAL");
						ctmCDF.NEW_LINE = true;
						ctmCDF.NEW_CELL = true;
						ctmCDF.LINE_REVEAL = false;
						// Each control goes into both the local list and the form.
						_ZZCDFElect.Add(ctmCDF);
						oXForm.AddObject(ctmCDF);
		}			 
	// The security, stage and audit captions are attached through AuthObject only when AccessRight
	// passes for SECURITY_CODE; otherwise they stay out of the form, although getValue still sets
	// their text.
	if ( _DocsPermission.AccessRight(UID_CODE,ZZLOGON_ID,"SECURITY_CODE") ){
					   // NEW_LINE is set true on every other caption, which starts a new line for
					   // CODE1, CODE3, CODE5, RIGHT, UZADD_DATE and UZCHG_DATE.
					   objAPRDTLM_USECURITY_CODE1.NEW_LINE = true;
					   objAPRDTLM_USECURITY_CODE1.Name = "Txt_APRDTLM_USECURITY_CODE1";
					   objAPRDTLM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE1");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE1);
					   objAPRDTLM_USECURITY_CODE2.Name = "Txt_APRDTLM_USECURITY_CODE2";
					   objAPRDTLM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE2");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE2);
					   objAPRDTLM_USECURITY_CODE3.NEW_LINE = true;
					   objAPRDTLM_USECURITY_CODE3.Name = "Txt_APRDTLM_USECURITY_CODE3";
					   objAPRDTLM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE3");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE3);
					   objAPRDTLM_USECURITY_CODE4.Name = "Txt_APRDTLM_USECURITY_CODE4";
					   objAPRDTLM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE4");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE4);
					   objAPRDTLM_USECURITY_CODE5.NEW_LINE = true;
					   objAPRDTLM_USECURITY_CODE5.Name = "Txt_APRDTLM_USECURITY_CODE5";
					   objAPRDTLM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE5");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE5);
					   objAPRDTLM_USECURITY_CODE6.Name = "Txt_APRDTLM_USECURITY_CODE6";
					   objAPRDTLM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE6");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_CODE6);
					   objAPRDTLM_USECURITY_RIGHT.NEW_LINE = true;
					   objAPRDTLM_USECURITY_RIGHT.Name = "Txt_APRDTLM_USECURITY_RIGHT";
					   objAPRDTLM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_RIGHT");
					   oXForm.AuthObject(objAPRDTLM_USECURITY_RIGHT);
					   // USTAGE_CODE is kept on the USECURITY_RIGHT line; Render fills its text
					   // from ZZVIEW_STAGEU_CODE.
					   objAPRDTLM_USTAGE_CODE.NEW_LINE = false;
					   objAPRDTLM_USTAGE_CODE.Name = "Txt_APRDTLM_USTAGE_CODE";
					   objAPRDTLM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_USTAGE_CODE");
					   oXForm.AuthObject(objAPRDTLM_USTAGE_CODE);
					   objAPRDTLM_UZADD_DATE.NEW_LINE = true;
					   objAPRDTLM_UZADD_DATE.Name = "Txt_APRDTLM_UZADD_DATE";
					   objAPRDTLM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_DATE");
					   oXForm.AuthObject(objAPRDTLM_UZADD_DATE);
					   objAPRDTLM_UZADD_USER.Name = "Txt_APRDTLM_UZADD_USER";
					   objAPRDTLM_UZADD_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_USER");
					   oXForm.AuthObject(objAPRDTLM_UZADD_USER);
					   objAPRDTLM_UZCHG_DATE.NEW_LINE = true;
					   objAPRDTLM_UZCHG_DATE.Name = "Txt_APRDTLM_UZCHG_DATE";
					   objAPRDTLM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_DATE");
					   oXForm.AuthObject(objAPRDTLM_UZCHG_DATE);
					   objAPRDTLM_UZCHG_USER.Name = "Txt_APRDTLM_UZCHG_USER";
					   objAPRDTLM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_USER");
					   oXForm.AuthObject(objAPRDTLM_UZCHG_USER);

		}
					   // Added whatever the access check returns, as a hidden control.
					   objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_UXDIR_CODE");
					   objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
					   objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
					   objDATA_VFS_UXDIR_CODE.Index = 102002;
					   objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
					   oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
					   // The XUID caption is attached whatever the access check returns, and its
					   // text is fixed to the screen ID.
					   objAPRDTLM_XUID_CODE.NEW_LINE = true;
					   objAPRDTLM_XUID_CODE.Name = "Txt_APRDTLM_XUID_CODE";
					   objAPRDTLM_XUID_CODE.Text = "UID02203B";
					   objAPRDTLM_XUID_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_XUID_CODE");
					   oXForm.AuthObject(objAPRDTLM_XUID_CODE);
					   _Captions.Caption(UID_CODE,"lbl_XUID_CODE");
		// Dependencies are processed only after all controls exist and are then attached to the
		// form.
		xdep.Process();
		oXForm.AddXDepend(xdep.Depends);
//-------------------------------------------------------------------
		oWindow.AddWebForm(oXForm);
		// The grid lists rows from query QID02203B, the same code stored in the status as
		// ZZUSQL_CODE, 15 rows per page, in VIEW status.
		_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION; 
		_WebCellsPanel.Name    = "Wxf";
		_WebCellsPanel.UID_CODE    = UID_CODE;
		_WebCellsPanel.USQL_CODE   = "QID02203B";
		_WebCellsPanel.STATUS_CODE = "VIEW";
		_WebCellsPanel.IsRender = true;
		_WebCellsPanel.DbName = DbName;
  		_WebCellsPanel.PageSize = 15;
		// The grid runs its own OnInit before WxfLook_Up is set and before it is added to the
		// Window.
		_WebCellsPanel.OnInit(objHttpContext);
	_WebCellsPanel.WxfLook_Up = true;
		// USQL_CODE was set to a non-empty literal above, so this check passes unless the grid's
		// OnInit clears it.
		if(_WebCellsPanel.USQL_CODE != ""){
        oWindow.AddWxfPanel(_WebCellsPanel);
		}

//-------------------------------------------------------------------
		oWindow.DbName = DbName;
    // Runs last, after the lookup, the form and the grid have been registered, so the Window
    // initializes with all of them.
    oWindow.OnInit(objHttpContext);
	}
	/// <summary>
	/// Needs OnInit first, because it uses the context, the Window, the grid and the lookup that
	/// OnInit set up; Entity should already be filled, because the toolbars and the grid pointer
	/// read from it.
	/// </summary>
	public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
    // Stores the grid's view status and the current stage in the shared panels under the UID02203B
    // key.
    objWebPanels.setValue("UID02203B","view_status",_WebCellsPanel.VIEW_STATUS);
    objWebPanels["UID02203B","stage"]=ZZVIEW_STAGEU_CODE;
		//-------- 表示の処理 --
		dbToolbar dbBTNS = new dbToolbar();
		dbBTNS.BTNS_CODE = "BASIC;";
		dbBTNS.UID_CODE = UID_CODE; dbBTNS.Trans = Trans;
  		dbBTNS.DATA_STATUS_CODE = _UID02203BEntity.DATA_STATUS_CODE;
  		dbBTNS.Process();
		objWebBTNS = dbBTNS.XWebBTNS;
		
		// Also processed here: the FUNS buttons and the PRINT buttons, which take the current
		// stage.
		ZZBTNS FunsBTNS = new ZZBTNS();
		FunsBTNS.BTNS_CODE = "UID02203B_FUNS;Basic_VFS";
		FunsBTNS.UID_CODE = UID_CODE;
		FunsBTNS.BTN_CLASS_CODE = "FUNS";
		FunsBTNS.Trans = Trans;
		FunsBTNS.DATA_STATUS_CODE = _UID02203BEntity.DATA_STATUS_CODE;
		FunsBTNS.Process();

		if(FunsBTNS.BTNS != null){
		}
		ZZBTNS PrBTNS = new ZZBTNS();
		PrBTNS.BTNS_CODE = "ADVANCE;UID02203B";
		PrBTNS.UID_CODE = UID_CODE;
		PrBTNS.BTN_CLASS_CODE = "PRINT";
		PrBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
		PrBTNS.Trans = Trans;
		PrBTNS.DATA_STATUS_CODE = _UID02203BEntity.DATA_STATUS_CODE;
		PrBTNS.Process();
		if(PrBTNS.BTNS != null){
		}

		oWindow.AddToolBar(objWebBTNS);
  		objAPRDTLM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
//-------- 表示の処理 --
	_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
	_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
	oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
	oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
	_WebCellsPanel.Trans = Trans;
	_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
	_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
	_WebCellsPanel.ZZEventArgs = ZZEventArgs;
	// Points the grid at the entity's PK_DATA.
	_WebCellsPanel.Pointer_Value = _UID02203BEntity.PK_DATA;

			if(_WebCellsPanel.USQL_CODE != ""){
// Filters the grid to APRDTLM rows whose AP_NO equals the value stored in the shared panels under
// UID02203A and XAP_NO.
_WebCellsPanel.AddSimpleWhereClause("APRDTLM","AP_NO",objWebPanels["UID02203A","XAP_NO"]);
			// A lookup filter is added only when both the chosen option and the lookup text are
			// non-empty.
			if(_WebOption.Text != "" && _WebLookup.Text != ""){
               	// Holds the six searchable columns, each with a leading semicolon, giving
               	// ";APRDTLM.AP_NO;APRDTLM.AP_DT;APRDTLM.CCY_CODE;APRDTLM.ACC_CODE;APRDTLM.SIGN_CODE;APRDTLM.AP_RMKS".
               	string	vARGSTR = "";
                  vARGSTR += ";APRDTLM.AP_NO";
                  vARGSTR += ";APRDTLM.AP_DT";
                  vARGSTR += ";APRDTLM.CCY_CODE";
                  vARGSTR += ";APRDTLM.ACC_CODE";
                  vARGSTR += ";APRDTLM.SIGN_CODE";
                  vARGSTR += ";APRDTLM.AP_RMKS";
	ZZTrace.Error(ZFILE_NAME,"lookup_xxxxxx" + _WebOption.Text);
			    // An option text that already contains a semicolon is passed through as a column
			    // list under the any-column key.
			    if( _WebOption.Text.IndexOf(";") >= 0 ){
			        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_WebOption.Text ,_WebLookup.Text);
			    }else if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
				// The any-column choice is swapped for the six-column list built above.
				_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",vARGSTR,_WebLookup.Text);
                    //{ Lookup Any Column}
			 	}else{
			    	// A single column, for example option "APRDTLM.CCY_CODE" with lookup text
			    	// "ABC", becomes AddXWhereClause("", "APRDTLM.CCY_CODE", "ABC").
			    	_WebCellsPanel.AddXWhereClause("",_WebOption.Text,_WebLookup.Text);
			    }
			}
		}
		// Runs after all where clauses are added, so the rows fetched reflect the AP_NO filter and
		// the lookup filter.
		_WebCellsPanel.Process();

//-------------------------------------------------------------------
		oWindow.WindowsStatus = _STATUS_DATA;
		oWindow.UID_CODE = "UID02203B";
		oWindow.Template = ""; 
		oWindow.Trans = Trans;
    oWindow.Exceptions = Exceptions;
		oWindow.Render(objTextWriter);
	}
/// <summary>
/// Replacing the entity changes what setValue fills, what getValue shows and what Render passes as
/// DATA_STATUS_CODE and PK_DATA.
/// </summary>
public UID02203BE Entity
		{
		set{_UID02203BEntity = value;}
		get{return _UID02203BEntity;}
		}
/// <summary>
/// Reads and writes the lookup box text directly, and Render uses that text as the search value.
/// </summary>
public string ZZLookup{
			set	{
				_WebLookup.Text = value;
			} 
			get {return _WebLookup.Text;}
		}
/// <summary>
/// Reads and writes the chosen lookup option; Render uses its value to pick among the any-column
/// search, a column list and a single column.
/// </summary>
public string ZZWebOption{
			set	{
				_WebOption.Text = value;
			} 
			get {return _WebOption.Text;}
        }

		/// <summary>
		/// OnInit overwrites this with the dbTab panels.
		/// </summary>
		public WebPanels ZZPanels{
		set	{
			objWebPanels = value;
			} 
		get {return objWebPanels;}
        }

		/// <summary>
		/// OnInit sets this from ZZGeneral.DbName, and Trans, the grid, the lookup and the Window
		/// all use it.
		/// </summary>
		public string DbName{
		  set	{
			    _DbName = value;
		    } 
		  get {
			    return _DbName;
		    }
		}

		/// <summary>
		/// OnInit sets this from the status; it selects the XLiveManagement block that supplies the
		/// login ID and the fallback language.
		/// </summary>
		public string ZZLiveBlock{
		set	{
			_ZZLiveBlock = value;
			} 
		get {return _ZZLiveBlock;}
		}
		
		
		
		public string ZZLOGON_ID{
		set	{
			_ZZLOGON_ID = value;
			} 
		get {return _ZZLOGON_ID;}
		
		}
public string ZZEventOpts{
			set	{
				_ZZEventOpts = value;
			} 
			get {return _ZZEventOpts;}
		}
		
/// <summary>
/// OnInit loads this from the status, and Render writes it back to the status, the Window and the
/// grid.
/// </summary>
public string ZZVIEW_STATUS_CODE{
			set	{
				_ZZVIEW_STATUS_CODE = value;
			} 
			get {return _ZZVIEW_STATUS_CODE;}
		}
		
public string ZZVIEW_STAGEU_CODE{
			set	{
				_ZZVIEW_STAGEU_CODE = value;
			} 
			get {return _ZZVIEW_STAGEU_CODE;}
		}
			
public string ZZEventStatus{
			set	{
				_ZZEventStatus = value;
			} 
			get {return _ZZEventStatus;}
		}
public string ZZEventStage{
			set	{_ZZEventStage = value;} 
			get {return _ZZEventStage;}
		}

public string ZZEventArgs{
			set	{
				_ZZEventArgs = value;
			} 
			get {return _ZZEventArgs;}
		}
		/// <summary>
		/// Filled in OnInit from the status, or from the live block when the status has none, and
		/// passed to the Window.
		/// </summary>
		public string LOGON_LANG{
		set	{
			_LOGON_LANG = value;
			} 
		get {return _LOGON_LANG;}
		}
		
		public string ATVT_CODE{
		set	{
			_ATVT_CODE = value;
			} 
		get {return _ATVT_CODE;}
		}
		public string DATA_STATUS_CODE{
		set	{
			_DATA_STATUS_CODE = value;
			} 
		get {return _DATA_STATUS_CODE;}
		}

	}
}
