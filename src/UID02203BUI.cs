/*
 * Handles the UID02203B page events, passing the view's entity through the model and back. OnInit
 * binds the view first and copies the database name and event state from it. Process then opens a
 * writable StreamContext, hands it to the model, initializes the model and runs the base
 * processing. It rolls back on any exception and always closes the context. Each handler calls one
 * model method, commits only when the returned entity has no exceptions, and pushes the entity,
 * status and stage to the view. Render reads request values, then writes the view.
 */
namespace Ixlelin.UserPanel
{
	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Entity;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework.UI;
	using System;
	using System.Web;
	using System.Web.UI;
	using Ixlelin.Framework.Business;

	public class UID02203BUI : BaseAction
	{
		/// <summary>
		/// Source name passed to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02203BC";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Shared by OnRetrieve and OnUserDef. Values set on it stay for the life of this instance,
		/// so OnDelete's nested OnRetrieve("NEXT") overwrites UDEF_CODE.
		/// </summary>
		XEventArgs _XEventArgs = new XEventArgs();
		/// <summary>
		/// Gets Trans and ZZLiveBlock in Process and ZZLOGON_ID in OnInit; its calls rely on that
		/// setup.
		/// </summary>
		UID02203BM _UID02203BM = new UID02203BM();

		WebLookup objWebLookup = new WebLookup();
		WebOption objWebOption = new WebOption();
		WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		ZZCaptions _Captions = new ZZCaptions();
		UID02203BV _UID02203BV = new UID02203BV();

		public UID02203BUI()
		{
		}

#region On Retrieve

		/// <summary>
		/// Builds retrieval arguments from the event code, scopes the entity to the UID02203A
		/// panel's AP_NO, and asks the model for a record. No commit is made here. For LOOKUP, the
		/// chosen search text and column are saved in ZZPanels so that ACTIVETAB can restore them
		/// later.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;

			var oDataEntity = _UID02203BV.Entity;

			if (cDefined_Code == "LOOKUP")
			{
				if (_UID02203BV.ZZWebOption != "" )
				{
					// ZZLOOKUP_ANY_COLUMN is a marker that widens the search to a fixed column
					// list; any other non-empty option is used as a single column name.
					if ( _UID02203BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN" )
					{
						_XEventArgs.Data ["LOOKUP_DATA"] = _UID02203BV.ZZLookup;
						_XEventArgs.Data ["LOOKUP_COLUMN_NAME"] = _UID02203BV.ZZWebOption;

						_UID02203BV.ZZPanels ["UID02203B", "lookup"] = _UID02203BV.ZZLookup;
						_UID02203BV.ZZPanels ["UID02203B", "column"] = _UID02203BV.ZZWebOption;
					}
					else
					{
						// Each entry carries a leading ';', so the list reads
						// ";APRDTLM.AP_NO;APRDTLM.AP_DT;...;APRDTLM.AP_RMKS" with six columns.
						String cColumns = "";
						cColumns += ";APRDTLM.AP_NO";
						cColumns += ";APRDTLM.AP_DT";
						cColumns += ";APRDTLM.CCY_CODE";
						cColumns += ";APRDTLM.ACC_CODE";
						cColumns += ";APRDTLM.SIGN_CODE";
						cColumns += ";APRDTLM.AP_RMKS";

						_XEventArgs.Data ["LOOKUP_DATA"] = _UID02203BV.ZZLookup;
						_XEventArgs.Data ["LOOKUP_COLUMN_NAME"] = cColumns;

						_UID02203BV.ZZPanels ["UID02203B", "lookup"] = _UID02203BV.ZZLookup;
						// The marker, not the built list, is saved, so a restored option re-enters
						// this branch on the next LOOKUP.
						_UID02203BV.ZZPanels ["UID02203B", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					// With no option the search falls back to AP_DT, and the empty option is saved
					// as the column.
					_XEventArgs.Data ["LOOKUP_DATA"] = _UID02203BV.ZZLookup;
					_XEventArgs.Data ["LOOKUP_COLUMN_NAME"] = "AP_DT";

					_UID02203BV.ZZPanels ["UID02203B", "lookup"] = _UID02203BV.ZZLookup;
					_UID02203BV.ZZPanels ["UID02203B", "column"] = _UID02203BV.ZZWebOption;
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts holds '|'-separated key=value pairs with Base64 decoding on; only
				// AP_DT is taken from them.
				Spliter oSpliter = new Spliter(_UID02203BV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();
				
				oDataEntity.AP_DT = oSpliter ["AP_DT"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores the lookup text, column, stage and view status saved for this panel
				// when the tab becomes active again.
				_UID02203BV.ZZLookup = _UID02203BV.ZZPanels ["UID02203B", "lookup"];
				_UID02203BV.ZZWebOption = _UID02203BV.ZZPanels ["UID02203B", "column"];
				_UID02203BV.ZZEventStage = _UID02203BV.ZZPanels ["UID02203B", "stage"];

				oWebWxfPanel.VIEW_STATUS = _UID02203BV.ZZPanels.getVContexts ("UID02203B", "view_status");

				oDataEntity.AP_NO = _UID02203BV.ZZPanels ["UID02203A", "XAP_NO"];
			}

			// Runs for every event code, including NEXT from OnDelete, so the retrieve is always
			// scoped to the UID02203A panel's XAP_NO.
			oDataEntity.AP_NO = _UID02203BV.ZZPanels ["UID02203A", "XAP_NO"];
			
			Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " ); 
			var oEntity = _UID02203BM.Retrieves(_XEventArgs, oDataEntity);
			Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE); 
                foreach (var exc in oEntity.Exceptions)
                {
                    Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx); 
                }
                Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count); 

			Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, oEntity.AP_DT);
			// For both LOOKUP and other codes, the view keeps its current entity unless the
			// retrieved one is "Verified".
			if (cDefined_Code == "LOOKUP")
			{
				if (oEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02203BV.Entity = oEntity;
					_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
					_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
				}
			}
			else
			{
				if (oEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02203BV.Entity = oEntity;
					_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
					_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
				}
			}
			// Copied even when the entity was not adopted, so retrieve errors still reach the
			// page.
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion

#region On Default

		/// <summary>
		/// Asks the model for default values. Success commits and shows them; otherwise the view
		/// keeps its entity and gets only the exceptions.
		/// </summary>
		public override void OnDefault()
		{
			var oEntity = _UID02203BM.Default(_UID02203BV.Entity);

			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02203BV.Entity = oEntity;
				_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
				_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
			}
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion

#region On Update

		/// <summary>
		/// Commits and shows the saved entity only when the model returns no exceptions; the trace
		/// lines log status and each exception first.
		/// </summary>
		public override void OnUpdate()
		{
			var oEntity = _UID02203BM.Update(_UID02203BV.Entity);
			Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE); 
                foreach (var exc in oEntity.Exceptions)
                {
                    Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx); 
                }
                Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count); 
                
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02203BV.Entity = oEntity;
				_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
				_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
			}
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion

#region On AddNew

		/// <summary>
		/// Same flow as OnUpdate, using the model's AddNew.
		/// </summary>
		public override void OnAddNew()
		{
			var oEntity = _UID02203BM.AddNew(_UID02203BV.Entity);
			Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE); 
                foreach (var exc in oEntity.Exceptions)
                {
                    Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx); 
                }
                Dot.StreamObject.ZZTrace.Debug (ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count); 
                
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02203BV.Entity = oEntity;
				_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
				_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
			}
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion 

#region On Delete

		public override void OnDelete()
		{
			// On success, the view's Exceptions ends up as this empty list, replacing whatever the
			// nested OnRetrieve stored.
			var oEntity = _UID02203BM.Delete(_UID02203BV.Entity);
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				// After a committed delete the page shows the line that followed the deleted one, if any:
				// NEXT from its AP_DT, within the parent AP_NO.
				OnRetrieve("NEXT");
				_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
				_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;
			}
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion

#region On UserDef

		/// <summary>
		/// Passes the action and code, the current view status and the sender "UID02203B" to the
		/// model. No commit follows, so changes depend on the model's own handling of Trans.
		/// </summary>
		public override void OnUserDef(String cAction_Code, String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02203BV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02203B";

			var oEntity = _UID02203BM.UserDefine(_XEventArgs, _UID02203BV.Entity);
			if (oEntity.Exceptions.Count == 0)
			{
				_UID02203BV.Entity = oEntity;
				_UID02203BV.ZZVIEW_STATUS_CODE = _UID02203BV.ZZEventStatus;
				_UID02203BV.ZZVIEW_STAGEU_CODE = _UID02203BV.ZZEventStage;

				ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);
			}
			_UID02203BV.Exceptions = oEntity.Exceptions;
		}
#endregion 

#region On Process

		public override void Process()
		{
			try
			{
				// The context must exist before the model gets it and before Initialize, since
				// every handler reached through base.Process uses it.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02203BM.Trans = Trans;
				_UID02203BM.ZZLiveBlock = _UID02203BV.ZZLiveBlock;
                
				_UID02203BM.Initialize();

				base.Process();

				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException le)
			{
				// Business exceptions go to the view as they are, and the transaction is rolled
				// back.
				_UID02203BV.Exceptions.Add(le);

           		ZZTrace.Error(ZFILE_NAME, le);

				// A failing rollback is only logged, so it cannot hide the exception already
				// recorded.
				try	{ Trans.RollBack(); }
				catch (Exception ex) { ZZTrace.Error(ZFILE_NAME, ex);}
			}
			catch (Exception e)
			{
				// Other exceptions are wrapped with the page id, type name and message, so the
				// page shows them the same way as business exceptions.
				_UID02203BV.Exceptions.Add(new LogisticException("UID02203B", e.GetType().Name, e.Message));

				ZZTrace.Error(ZFILE_NAME, e);

              	try	{ Trans.RollBack(); }
				catch (Exception ex)	{ ZZTrace.Error(ZFILE_NAME, ex); }
			}
			finally
			{
				// Closes the context on success and on failure; any commit has already happened
				// inside a handler.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		#endregion
		
#region On Init

		/// <summary>
		/// The view must initialize first, because DbName, event args, view status and logon id are
		/// all read from it.
		/// </summary>
		public override void OnInit(System.Web.HttpContext objHttpContext)
		{
			_UID02203BV.OnInit(objHttpContext);

			DbName = _UID02203BV.DbName;

			ZZEventArgs = _UID02203BV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02203BV.ZZVIEW_STATUS_CODE;

			_UID02203BM.ZZLOGON_ID = _UID02203BV.ZZLOGON_ID;

			_UID02203BV.setValue();
		}
#endregion 

#region Render

		/// <summary>
		/// Request values are read into the view just before it writes its output.
		/// </summary>
		public override void Render(HtmlTextWriter objTextWriter)
		{
			//Request
			_UID02203BV.getValue();

			//Response
			_UID02203BV.Render(objTextWriter);
		}
#endregion 
	}
}
