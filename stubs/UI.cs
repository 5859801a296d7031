// Stand-in for the in-house framework's screen part (Ixlelin.Framework.UI), which is not here: the
// action base, the page's status and panel values, captions, the form's components, the grid and the
// toolbar. Plain, but every part joined; only what UID02203B calls.
namespace Ixlelin.Framework.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Web.UI;
	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.Util;

	/// <summary>The action the host calls for each request.</summary>
	public abstract class BaseAction
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public abstract void OnInit(HttpContext context);
		public abstract void OnRetrieve(string code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string action, string code);
		public abstract void Render(HtmlTextWriter writer);

		/// <summary>Dispatches ZZEventArgs, "ACTION" or "ACTION:CODE", to its handler.</summary>
		public virtual void Process()
		{
			string[] args = (ZZEventArgs ?? "").Split(new char[] { ':' }, 2);
			string code = args.Length > 1 ? args[1] : "";
			switch (args[0])
			{
				case "": break;
				case "RETRIEVE": OnRetrieve(code); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				default: OnUserDef(args[0], code); break;
			}
		}
	}

	/// <summary>The page's status fields, read from the request.</summary>
	public class XStatus : VContexts
	{
		public void OnInit(HttpContext context)
		{
			foreach (string name in new string[] { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" })
			{
				this[name] = context.Request[name];
			}
		}
	}

	/// <summary>Stand-in of sign-in: the live block is the user's LOGON_ID; an unknown block reads empty.</summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();

		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string liveBlock]
		{
			get { return VContexts.Query(DbName, "SELECT * FROM ZZUSER WHERE LOGON_ID = @p0", liveBlock).FirstOrDefault() ?? new VContexts(); }
		}
	}

	/// <summary>The panel store: values named "panel.key", which travel with the page as hidden fields.</summary>
	public class WebPanels : VContexts
	{
		public string this[string panel, string key]
		{
			get { return this[panel + "." + key]; }
			set { this[panel + "." + key] = value; }
		}

		public void setValue(string panel, string key, VContexts value)
		{
			this[panel, key] = value.ToString();
		}

		public VContexts getVContexts(string panel, string key)
		{
			return VContexts.Parse(this[panel, key]);
		}
	}

	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels = new WebPanels();

		/// <summary>Reads the request's panel values (the query string's first, then the posted ones).</summary>
		public void Create()
		{
			HttpRequest request = HttpContext.Current.Request;
			foreach (var values in new[] { request.QueryString, request.Form })
			{
				foreach (string name in values) if (name != null && name.Contains(".")) Panels[name] = values[name];
			}
		}
	}

	public class ZZCaptions
	{
		private Dictionary<string, string> _Captions = new Dictionary<string, string>();

		public string DbName = "";

		public void LoadCaption()
		{
			foreach (VContexts row in VContexts.Query(DbName, "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
			{
				_Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
			}
		}

		/// <summary>The caption, else the label id.</summary>
		public string Caption(string uid, string label)
		{
			string caption;
			return _Captions.TryGetValue(uid + "." + label, out caption) ? caption : label;
		}
	}

	/// <summary>The user-defined fields of a screen.</summary>
	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = VContexts.Query(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public string OnBlurEvents = "";
		public string UGET_CODE = "";
		public int Length, Height, Decimal_Point, COLSPAN = 1, ROWSPAN = 1, Index;
		public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;
		public WebBrowser Browser;

		/// <summary>"HIDDEN" is a hidden field; a list such as "ADDNEW,UPDATE" is editable while the view status is in it.</summary>
		public bool Editable(string viewStatus)
		{
			return viewStatus != "" && ("," + STATUS_CODE + ",").Contains("," + viewStatus + ",");
		}

		/// <summary>The field; one not editable is read-only and still posted. zzNew marks what New empties.</summary>
		public virtual string Html(bool editable, bool emptiedByNew)
		{
			string type = STATUS_CODE == "HIDDEN" ? "hidden" : InputType;
			return "<input type=\"" + type + "\" name=\"" + Name + "\" value=\"" + Encode(Text) + "\"" + (type == "number" ? " step=\"any\"" : "")
				+ (editable ? "" : " readonly") + (emptiedByNew ? " class=\"zzNew\"" : "") + " />";
		}

		protected virtual string InputType
		{
			get { return "text"; }
		}

		protected static string Encode(string text)
		{
			return HttpUtility.HtmlAttributeEncode(text);
		}
	}

	public class WebTextBox : AComponent { }

	public class WebDigitBox : AComponent
	{
		protected override string InputType
		{
			get { return "number"; }
		}
	}

	public class WebFloatBox : WebDigitBox { }

	public class WebDateBox : AComponent
	{
		protected override string InputType
		{
			get { return "date"; }
		}
	}

	public class WebCheckBox : AComponent
	{
		public override string Html(bool editable, bool emptiedByNew)
		{
			return "<input type=\"checkbox\" name=\"" + Name + "\" value=\"YES\"" + (Text == "YES" ? " checked" : "")
				+ (editable ? "" : " onclick=\"return false\"") + (emptiedByNew ? " class=\"zzNew\"" : "") + " />";
		}
	}

	public class WebMemoBox : AComponent
	{
		public override string Html(bool editable, bool emptiedByNew)
		{
			return "<textarea name=\"" + Name + "\"" + (editable ? "" : " readonly") + (emptiedByNew ? " class=\"zzNew\"" : "") + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>";
		}
	}

	public class WebHideBox : AComponent
	{
		public WebHideBox()
		{
			STATUS_CODE = "HIDDEN";
		}
	}

	public class WebCaption : AComponent
	{
		public override string Html(bool editable, bool emptiedByNew)
		{
			return "<span>" + HttpUtility.HtmlEncode(Text) + "</span>";
		}
	}

	/// <summary>The lookup's column choice; a HIDDEN option is a hidden field holding its value, the first option when none is chosen.</summary>
	public class WebOption : AComponent
	{
		private List<string[]> _Options = new List<string[]>();

		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";

		public void Add(string value, string caption)
		{
			_Options.Add(new string[] { value, caption });
		}

		public override string Html(bool editable, bool emptiedByNew)
		{
			string chosen = Text != "" || _Options.Count == 0 ? Text : _Options[0][0];
			if (STATUS_CODE == "HIDDEN") return "<input type=\"hidden\" name=\"" + Name + "\" value=\"" + Encode(chosen) + "\" />";
			return "<select name=\"" + Name + "\">" + string.Concat(_Options.Select(option => "<option value=\"" + Encode(option[0]) + "\""
				+ (option[0] == chosen ? " selected" : "") + ">" + HttpUtility.HtmlEncode(option[1]) + "</option>")) + "</select>";
		}
	}

	public class WebLookup : AComponent
	{
		public StreamContext Trans;
		public string DbName = "";
		public WebOption XWebOption;

		public WebLookup()
		{
			Name = "Txt_Quick_Lookup";
		}
	}

	/// <summary>The data browser of a field; it holds its properties, nothing of it is shown.</summary>
	public class WebBrowser
	{
		public string UGET_CODE = "";
		public string Data_Viewer = "";
		public string ACTIVE_FIELD = "";
	}

	/// <summary>Field dependencies; a plain stand-in that holds its properties and has none.</summary>
	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<XDepend> Depends = new List<XDepend>();

		public void Process()
		{
		}
	}

	/// <summary>Key options; a plain stand-in that holds its properties.</summary>
	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		public List<AComponent> Objects = new List<AComponent>();
		public List<AComponent> AuthObjects = new List<AComponent>();
		public List<XDepend> Depends = new List<XDepend>();

		public void AddObject(AComponent component)
		{
			Objects.Add(component);
		}

		public void AuthObject(AComponent component)
		{
			AuthObjects.Add(component);
		}

		public void AddXDepend(List<XDepend> depends)
		{
			Depends.AddRange(depends);
		}
	}

	/// <summary>The grid: the first PageSize rows of its USQL_CODE query, each with its PK_DATA.</summary>
	public class WebCellsPanel
	{
		private ZZQLite _Query;

		public string ZZMUKI_EDITION = "", Name = "", UID_CODE = "", USQL_CODE = "", STATUS_CODE = "", DbName = "";
		public string VIEW_STATUS_CODE = "", VIEW_STAGEU_CODE = "", ZZEventArgs = "", Pointer_Value = "";
		public bool IsRender, WxfLook_Up;
		public int PageSize;
		public StreamContext Trans;
		public VContexts VIEW_STATUS = new VContexts();
		public Wxf Wxf = new Wxf();

		public void OnInit(HttpContext context)
		{
		}

		private ZZQLite Query
		{
			get
			{
				if (_Query != null) return _Query;
				ZZSQLStatement statement = new ZZSQLStatement();
				statement.Trans = Trans;
				statement.Process(USQL_CODE);
				return _Query = statement.oZZQLite;
			}
		}

		public void AddSimpleWhereClause(string table, string column, string value)
		{
			Query.AddSimpleWhereClause(table, column, value);
		}

		public void AddXWhereClause(string mode, string columns, string text)
		{
			Query.AddXWhereClause(mode, columns, text);
		}

		public void Process()
		{
			Query.Make();
			QueryRows rows = new QueryRows(Trans);
			rows.CommandText = Query.SQLStatement;
			rows.Top = PageSize;
			rows.Open();
			ZZCOLUMN key = new ZZCOLUMN();
			key.Trans = Trans;
			Wxf.XDeclareStart();
			Query.AttributeMappings.ForEach(Wxf.XDeclare);
			Wxf.XDeclareFinal();
			for (; !rows.EOF; rows.MoveNext())
			{
				Wxf.AddNew();
				List<string> pk = new List<string>();
				for (int i = 0; i < Query.AttributeMappings.Count; i++)
				{
					AttributeMapping column = Query.AttributeMappings[i];
					Wxf[column.Name] = rows[i];
					key.getDefault(column.TableName, column.ColumnName);
					if (key.PK_COLUMN_BIT) pk.Add(ZZGeneral.Base64Encoder(column.ColumnName + "=" + rows[i]));
				}
				Wxf.PK_DATA = string.Join("|", pk);
				Wxf.Update();
			}
			rows.Close();
		}
	}

	/// <summary>Toolbar buttons: caption, event, and the view status after it.</summary>
	public class WebBTNS
	{
		public List<string[]> Buttons = new List<string[]>();
	}

	public class dbToolbar
	{
		public string BTNS_CODE = "", UID_CODE = "", DATA_STATUS_CODE = "";
		public StreamContext Trans;
		public WebBTNS XWebBTNS = new WebBTNS();

		/// <summary>The BASIC buttons. Save's event is left empty: it is the view status it saves in.</summary>
		public void Process()
		{
			foreach (string button in "First,RETRIEVE:FIRST,VIEW;Prev,RETRIEVE:PREV,VIEW;Next,RETRIEVE:NEXT,VIEW;Last,RETRIEVE:LAST,VIEW;New,DEFAULT,ADDNEW;Edit,RETRIEVE:EDIT,UPDATE;Delete,DELETE,VIEW;Save,,VIEW;Cancel,RETRIEVE:CANCEL,VIEW".Split(';'))
			{
				XWebBTNS.Buttons.Add(button.Split(','));
			}
		}
	}

	/// <summary>The screen's own and print buttons; a plain stand-in that has none (BTNS stays null).</summary>
	public class ZZBTNS
	{
		public string BTNS_CODE = "", UID_CODE = "", BTN_CLASS_CODE = "", DATA_STATUS_CODE = "", VIEW_STAGEU_CODE = "";
		public StreamContext Trans;
		public List<string[]> BTNS;

		public void Process()
		{
		}
	}
}
