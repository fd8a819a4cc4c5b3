/*
 * Test page that offers two fixed lists of autocomplete entries, each built lazily on the first
 * read of its property. On a button post-back it reads the values of two autocomplete controls and
 * shows them, HTML-encoded, in a label.
 */
using Pelrobex.IManWebUI.Controls;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using iMan.DataServices.JSON;
using iMan.DataServices.Entity.DataModels;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using iMan.DataServices.CoreBase;

namespace Pelrobex.IManWebUI.Test
{
	public partial class AutoCompleteTest : System.Web.UI.Page
	{
        private List<AutoCompleteItem> m_Items1;

        private List<AutoCompleteItem> m_Items2;

        public List<AutoCompleteItem> Items1
        {
            get
            {
                if (m_Items1 == null)
                {
                    m_Items1 = new List<AutoCompleteItem>();
                    
                    // Keys and texts are 1-based: i = 0 gives key "id1" and text "SomeText1", and
                    // the last pass gives "id5" and "SomeText5".
                    for (int i = 0; i < 5; i++)
                        m_Items1.Add(new AutoCompleteItem() { key = $"id{i + 1}", text = $"SomeText{i + 1}" });
                }
                
                return m_Items1;
            }

            set { m_Items1 = value; }
        }

        public List<AutoCompleteItem> Items2
        {
            get
            {
                if (m_Items2 == null)
                {
                    m_Items2 = new List<AutoCompleteItem>();
                    // The field is set before this loop, so reading Items2 inside it returns that
                    // same list. Keys run from "id101" to "id105" (i = 0 gives "id10" + "1").
                    for (int i = 0; i < 5; i++)
                        Items2.Add(new AutoCompleteItem() { key = $"id10{i + 1}", text = $"Some2Text{i + 1}" });
                }

                return m_Items2;
            }

            set { m_Items2 = value; }
        }

        public string ItemValue
        {
            get;
            set;
        }

        protected void PostBtn_Click(object sender, EventArgs e)
        {
            // ItemValue is set only here and lasts only for this request's page instance.
            ItemValue = AutoCompletCtl1.Value;
            
            ValueLabel1.Text = HttpUtility.HtmlEncode($"{ItemValue} - {AutoCompletCtl2.Value}");
        }
    }
}
