/*
 * Lets the user pick an HTTP method from a drop-down filled with the values of the HttpMethod enum
 * through ResourceEnumConverter. A value assigned to HttpMethod is only stored; it reaches the
 * drop-down when the control is data bound, when OnDataBinding binds the list and selects it.
 * Reading HttpMethod parses the drop-down's current selection instead, so a value that has been
 * set but not yet bound is not what the getter returns. The formatting helpers wrap each field in
 * a table row or in a paragraph, depending on TableFormatting.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
    public partial class HttpMethodSetup : UserControl
    {
        #region Vars

        private HttpMethod _httpMethod;
        #endregion

        #region Properties

        public HttpMethod HttpMethod
        {
            get { return HttpMethodDD.SelectedValue.ConvertTo<HttpMethod>(); }
            set { _httpMethod = value; }
        }

        public bool TableFormatting { get; set; }

        #endregion

        #region Life Cycle


        protected void Page_Init(object sender, EventArgs e)
        {
            // Hooked up in Init, so a DataBind call made later by the parent applies the stored
            // method to the drop-down.
            DataBinding += OnDataBinding;
        }

        protected string OpenFormatting()
        {
            return OpenFormatting(String.Empty);
        }
        protected string OpenFormatting(String cssClass)
        {
            return String.Format(TableFormatting ? "<tr class=\"{0}\"><td>" : "<p class=\"{0}\">", cssClass);
        }
        protected string MiddleFormatting()
        {
            return TableFormatting ? "</td><td>" : String.Empty;
        }
        protected string CloseFormatting()
        {
            return TableFormatting ? "</td></tr>" : "</p>";
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region Data Binding

        protected static List<KeyValuePair<Enum, string>> GetAvailableHttpMethods()
        {
            return ResourceEnumConverter.GetValues(typeof(HttpMethod));
        }
        private void OnDataBinding(object sender, EventArgs e)
        {
            BindHttpMethod(_httpMethod);
        }

        private void BindHttpMethod(HttpMethod httpMethod)
        {
            HttpMethodDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(HttpMethodDD, httpMethod.ToString());
        }

        #endregion

 


    }
}
