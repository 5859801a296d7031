// Stand-in for the in-house framework's page (Ixlelin.Framework.UI.Window), which is not here: it reads
// the posted fields into the components and writes the whole screen as one HTML page with a post form.
namespace Ixlelin.Framework.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using Dot.StreamObject;

	public class Window
	{
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private List<XForm> _Forms = new List<XForm>();
		private List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
		private List<WebBTNS> _Toolbars = new List<WebBTNS>();

		public StreamContext Trans;
		public string ZZLiveBlock = "", LOGON_LANG = "", DbName = "", UID_CODE = "", Template = "";
		public string VIEW_STATUS_CODE = "", VIEW_STAGEU_CODE = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public void AddPanels(WebPanels panels) { _Panels = panels; }

		public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }

		public void AddWebForm(XForm form) { _Forms.Add(form); }

		public void AddWxfPanel(WebCellsPanel grid) { _Grids.Add(grid); }

		public void AddToolBar(WebBTNS buttons) { _Toolbars.Add(buttons); }

		/// <summary>Reads each field's, the lookup's and its option's posted value into its Text.</summary>
		public void OnInit(HttpContext context)
		{
			List<AComponent> fields = _Forms.SelectMany(form => form.Objects).ToList();
			if (_Lookup != null) fields.AddRange(new AComponent[] { _Lookup, _Lookup.XWebOption });
			foreach (AComponent field in fields) field.Text = context.Request[field.Name] ?? "";
		}

		public void Render(HtmlTextWriter writer)
		{
			StringBuilder page = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + UID_CODE + "</title>"
				+ "<style>.current{font-weight:bold;background:#ddf}.exception{color:#b00}td{padding:2px 6px}</style>"
				+ "<script>function zzEvent(args,status,opts,emptyFields){var f=document.forms[0];"
				+ "if(emptyFields)f.querySelectorAll('.zzNew').forEach(function(e){e.value='';e.checked=false;});"
				+ "f.ZZEventArgs.value=args;f.ZZEventStatus.value=status;f.ZZEventOpts.value=opts;f.submit();}</script></head><body>"
				+ "<form method=\"post\" action=\"" + UID_CODE + ".aspx\">");
			foreach (string name in WindowsStatus.Names)
			{
				page.Append(Hidden(name, name == "IsPostBack" ? "1" : name.StartsWith("ZZEvent") ? "" : WindowsStatus[name]));
			}
			foreach (string name in _Panels.Names) page.Append(Hidden(name, _Panels[name]));
			foreach (LogisticException exception in Exceptions)
			{
				page.Append("<p class=\"exception\">" + HttpUtility.HtmlEncode(exception.Name + " " + exception.Logistic + " " + exception.Refx) + "</p>");
			}

			bool editing = VIEW_STATUS_CODE == "ADDNEW" || VIEW_STATUS_CODE == "UPDATE";
			page.Append("<div>");
			foreach (string[] button in _Toolbars.SelectMany(toolbar => toolbar.Buttons).Where(button => (button[0] == "Save" || button[0] == "Cancel") == editing))
			{
				page.Append(Button(button[0], button[1] == "" ? VIEW_STATUS_CODE : button[1], button[2], button[1] == "DEFAULT"));
			}
			if (_Lookup != null)
			{
				page.Append(_Lookup.XWebOption.Html(true, false) + _Lookup.Html(true, false) + Button("Lookup", "RETRIEVE:LOOKUP", "VIEW", false));
			}
			page.Append("</div>");

			foreach (XForm form in _Forms)
			{
				List<AComponent> fields = form.Objects.OrderBy(field => field.Index).ToList();
				foreach (AComponent field in fields.Where(field => field.STATUS_CODE == "HIDDEN"))
				{
					page.Append(field.Html(false, EmptiedByNew(field)));
				}
				page.Append(Table(fields.Where(field => field.STATUS_CODE != "HIDDEN")) + Table(form.AuthObjects));
			}

			foreach (WebCellsPanel grid in _Grids)
			{
				page.Append("<table class=\"grid\"><tr>" + string.Concat(grid.Wxf.Columns.Select(column => "<th>" + column + "</th>")) + "</tr>");
				foreach (Dictionary<string, object> row in grid.Wxf.Rows)
				{
					string pk = (string)row["PK_DATA"];
					page.Append("<tr" + (pk == grid.Pointer_Value ? " class=\"current\"" : "") + " onclick=\"zzEvent('RETRIEVE:PICKUP','VIEW','" + pk + "')\">"
						+ string.Concat(grid.Wxf.Columns.Select(column => "<td>" + HttpUtility.HtmlEncode(row[column]) + "</td>")) + "</tr>");
				}
				page.Append("</table>");
			}
			writer.Write(page.Append("</form></body></html>").ToString());
		}

		/// <summary>The fields in rows; NEW_LINE starts a row.</summary>
		private string Table(IEnumerable<AComponent> fields)
		{
			StringBuilder table = new StringBuilder("<table><tr>");
			foreach (AComponent field in fields)
			{
				if (field.NEW_LINE) table.Append("</tr><tr>");
				table.Append("<td>" + HttpUtility.HtmlEncode(field.Caption) + "</td><td colspan=\"" + field.COLSPAN + "\">"
					+ field.Html(field.Editable(VIEW_STATUS_CODE), EmptiedByNew(field)) + "</td>");
			}
			return table.Append("</tr></table>").ToString();
		}

		/// <summary>New empties every field but a compulsory one that can't be entered there: the link to the header.</summary>
		private static bool EmptiedByNew(AComponent field)
		{
			return !(field.Compulsory && !field.Editable("ADDNEW"));
		}

		private static string Hidden(string name, string value)
		{
			return "<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(name) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" />";
		}

		private static string Button(string caption, string args, string status, bool emptyFields)
		{
			return "<button type=\"button\" onclick=\"zzEvent('" + args + "','" + status + "',''," + (emptyFields ? "true" : "false") + ")\">" + caption + "</button>";
		}
	}
}
