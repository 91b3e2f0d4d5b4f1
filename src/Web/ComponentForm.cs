/*
 * Base page for viewing, creating or editing one component of type T, selected by the "id" and
 * "operation" request values. On the first request, but not on postbacks, OnLoad resolves the
 * operation and checks the session's grant for it against Component. It then calls one of the Show
 * hooks that subclasses override. Without the grant, the user is redirected to the content page.
 * Both the operation and the component are worked out once per page instance and cached in fields.
 */
using System;
using System.Web;
using System.Web.UI;
using Wit;
using Wit.Services;
namespace Wit.Web
{
    public class ComponentForm<T> : System.Web.UI.Page
        where T : class,IComponent
    {
        private T component;
        private Nullable<OperationType> opType = null;

        protected override void OnLoad(EventArgs e)
        {
            // Postbacks skip both the grant check and view selection and go straight to
            // base.OnLoad.
            if (!Page.IsPostBack)
            {
                if (IsGrant(ComponentOperation))
                {
                    switch (ComponentOperation)
                    {
                        case OperationType.Create:
                            ShowAddView();
                            break;
                        case OperationType.Edit:
                            ShowEditView();
                            break;
                        case OperationType.Read:
                        // Read and any other operation value both show the read view.
                        default:
                            ShowReadView();
                            break;
                    }
                }
                else
                {
                    Response.Redirect("~/ContentPage.aspx");
                }
            }
            base.OnLoad(e);
        }


        public virtual string ComponentID
        {
            get { return Request["id"]; }
        }

        public virtual OperationType ComponentOperation
        {
            get
            {
                // Worked out once: no id means Create; an id with operation=edit (matched
                // case-insensitively) means Edit; an id with no operation value means Read.
                if (!this.opType.HasValue)
                {
                    this.opType = OperationType.Read;
                    if (String.IsNullOrEmpty(ComponentID))
                        this.opType = OperationType.Create;
                    else
                    {
                        if (!String.IsNullOrEmpty(Request["operation"]))
                        {
                            // Enum.Parse throws for a name that is not an OperationType member, so
                            // an unknown operation value ends the request with an exception.
                            object oTemp = Enum.Parse(typeof(OperationType), Request["operation"], true);
                            if (oTemp != null)
                                this.opType = (OperationType)oTemp;
                        }
                    }
                }
                return this.opType.Value;
            }
        }


        public virtual T Component
        {
            get
            {
                if (this.component == null)
                {
                    // With no id, the type's manager creates a new instance. With an id, the
                    // stored one is fetched, and an unknown id throws instead of yielding null.
                    if (String.IsNullOrEmpty(ComponentID))
                        this.component = ServiceManager.ComponentService.GetManager<T>().Create();
                    else
                    {
                        this.component = ServiceManager.ComponentService.GetManager<T>().Get(ComponentID);
                        if (this.component == null)
                            throw new Exception(String.Format("没有找到ID为'{0}'的'{1}'对象.", ComponentID, typeof(T)));
                    }
                }
                return this.component;
            }
        }


        protected virtual bool IsGrant(OperationType operationType)
        {
            // Reading Component here loads or creates it, so an unknown id already fails during
            // this check in OnLoad.
            return WitSession.Instance.HasOperationGrant(Component, operationType);
        }

        protected virtual void ShowAddView()
        {

        }
        protected virtual void ShowReadView()
        {
        }
        protected virtual void ShowEditView()
        {

        }

        protected virtual bool Validate()
        {
            // Accepts everything by default; subclasses override it to add their own checks.
            return true;
        }

        /// <summary>
        /// The false argument lets the page finish running instead of ending the response. The
        /// message is URL-encoded into the query string.
        /// </summary>
        protected virtual void ShowException(string msg)
        {
            Response.Redirect("~/Error?message=" + HttpUtility.UrlEncode(msg), false);
        }
        protected virtual void ShowSuccess(string msg)
        {
            Response.Redirect("~/MsgBox?message=" + HttpUtility.UrlEncode(msg), false);
        }
    }
}
