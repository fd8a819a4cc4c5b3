<%@ Control language="c#" Inherits="Pelrobex.IManWebUI.Setup.FTPServers" CodeBehind="FTPServers.ascx.cs" %>
<%@ Register TagPrefix="ssbb" TagName="PasswordCtl" Src="~/PasswordCtl/PasswordField.ascx" %>
<%@ Register TagPrefix="ssbb" TagName="ExceptionDisplayHandler" Src="~/Setup/ExceptionDisplayHandler.ascx" %>
<%@ Register TagPrefix="NTB" Namespace="Pelrobex.IManWebUI.Controls" Assembly="Pelrobex.IManWebUI" %>
<%@ Register TagPrefix="syncfusion" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" Assembly="Syncfusion.Grid.Grouping.Web" %>
<div>
    <h3>FTP Servers
    </h3>
    <asp:UpdatePanel ID="GridPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <syncfusion:GridGroupingControl ID="FTPServerGrid" runat="server" EnableCallbacks="false" AutoFormat="VS 2008"
                Width="550px" DataSourceCachingMode="ViewState" PostBackOnRowDblClick="true" ShowGroupDropArea="false"
                OnBarButtonItemClicked="FTPServerGrid_BarButtonItemClicked" OnPreRender="FTPServerGrid_PreRender"
                OnExceptionRaised="FTPServerGrid_ExceptionRaised" OnRecordDeleting="FTPServerGrid_RecordDeleting">
                <TableDescriptor FormEditMode="Form" AllowNew="true">
                    <FormModeTemplate>
                        <div>
                            <table class="setuptable">
                                <tr>
                                    <th scope="col" class="fields"></th>
                                    <th scope="row" class="values"></th>
                                </tr>
                                <tr>
                                    <td>FTP Id
                                    </td>
                                    <td>
                                        <asp:TextBox ID="FtpIDTB" runat="server" CssClass="textfield small" MaxLength="12"
                                            Enabled='<%# !(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container).CurrentRecord is Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRecord) %>'
                                            Text='<%# Convert.ToString(GetFieldValue("FTPId", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'></asp:TextBox>
                                        <asp:RequiredFieldValidator ID="FTPIDFldValidator" runat="server" ErrorMessage="An ID is required."
                                            ControlToValidate="FtpIDTB" Display="Dynamic" ToolTip="An ID is required." ValidationGroup="RequiredFields">*</asp:RequiredFieldValidator>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Description
                                    </td>
                                    <td>
                                        <asp:TextBox ID="DescriptionTB" runat="server" MaxLength="60" CssClass="textfield medium"
                                            Text='<%# Convert.ToString(GetFieldValue("Description", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Server Address
                                    </td>
                                    <td>
                                        <asp:TextBox ID="FTPServerTB" runat="server" MaxLength="1000" CssClass="textfield medium"
                                            Text='<%# Convert.ToString(GetFieldValue("Address", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'></asp:TextBox>
                                        <asp:RequiredFieldValidator ID="FTPServerFldValidator" runat="server" ErrorMessage="Server Address is required."
                                            ControlToValidate="FTPServerTB" ToolTip="Server Address is required." Display="Dynamic"
                                            ValidationGroup="RequiredFields">*</asp:RequiredFieldValidator>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Port
                                    </td>
                                    <td>
                                        <NTB:NumericTextbox ID="PortNumTB" runat="server" CssClass="textfield verysmall"
                                            Decimals="0" Minimum="0" Maximum="65535" Value='<%# Convert.ToInt32(GetFieldValue("Port", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'></NTB:NumericTextbox>
                                        <span class="formhelp">Leave as 0 to use the default port for the respective FTP Server
                                            type.</span>
                                    </td>
                                </tr>
                                <tr>
                                    <td>User Name
                                    </td>
                                    <td>
                                        <asp:TextBox ID="UserNameTB" runat="server" MaxLength="1000" CssClass="textfield small"
                                            Text='<%# Convert.ToString(GetFieldValue("UserName", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Password
                                    </td>
                                    <td>
                                        <ssbb:PasswordCtl ID="PasswordCtl" runat="server" FieldName="Password" Password='<%# Convert.ToString(GetFieldValue("Password", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'
                                            EntityType='<%# Convert.ToString(typeof(Pelrobex.Utils.Entities.FTPServerSettings).FullName, System.Globalization.CultureInfo.CurrentCulture) %>'
                                            EntityId='<%# Convert.ToString(GetFieldValue("FTPId", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'>
                                        </ssbb:PasswordCtl>
                                    </td>
                                </tr>
                                <tr>
                                    <td>SSH
                                    </td>
                                    <td>
                                        <asp:CheckBox ID="SshChkBox" runat="server" Checked='<%# Convert.ToBoolean(GetFieldValue("SSH", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'>
                                        </asp:CheckBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>SSH PEM (Private Key) Certificate
                                    </td>
                                    <td>
                                        <div class="ExpandableHeader">
                                            <img src="../images/plus.svg" alt="plus" />
                                        </div>
                                        <div class="ExpandableBody">
                                            <asp:TextBox ID="SshPKeyTB" runat="server" CssClass="textarea verylarge" MaxLength="8000"
                                                Rows="15" TextMode="MultiLine" Height="200px" Width="550px" Text='<%#Convert.ToString(GetEncryptedValue("SSHPrivateKey",((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)), System.Globalization.CultureInfo.CurrentCulture) %>'>
                                            </asp:TextBox>
                                        </div>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Connection Type
                                    </td>
                                    <td>
                                        <asp:DropDownList ID="ConnectionTypeDD" runat="server" DataValueField="Key" DataTextField="Value"
                                            DataSource="<%# FTPConnectionTypes %>" SelectedIndex='<%# GetFTPConnectionTypeIndex(((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container)) %>'
                                            CssClass="small">
                                        </asp:DropDownList>
                                        <span class="formhelp">This option is valid only for non-SSH connections and should
                                            be typically set to Passive. Change to Active or EPSV only when problems are experienced.</span>
                                    </td>
                                </tr>
                                <tr>
                                    <td>SSL
                                    </td>
                                    <td>
                                        <asp:CheckBox ID="SslChkBox" runat="server" Checked='<%# Convert.ToBoolean(GetFieldValue("SSL", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'>
                                        </asp:CheckBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Implicit SSL
                                    </td>
                                    <td>
                                        <asp:CheckBox ID="ImplicitSslChkBox" runat="server" Checked='<%# Convert.ToBoolean(GetFieldValue("ImplicitSSL", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'>
                                        </asp:CheckBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Connect Timeout
                                    </td>
                                    <td>
                                        <NTB:NumericTextbox ID="ConnectTimeoutNumTB" runat="server" CssClass="textfield verysmall"
                                            Decimals="0" Minimum="1" Maximum="120" Value='<%# Convert.ToInt32(GetFieldValue("ConnectTimeOut", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'></NTB:NumericTextbox>
                                        <span class="formhelp">The maximum time in seconds to connect to the FTP Server.</span>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Idle Timeout
                                    </td>
                                    <td>
                                        <NTB:NumericTextbox ID="IdleTimeoutNumTB" runat="server" CssClass="textfield verysmall"
                                            Decimals="0" Minimum="1" Maximum="120" Value='<%# Convert.ToInt32(GetFieldValue("IdleTimeOut", ((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container))) %>'></NTB:NumericTextbox>
                                        <span class="formhelp">The maximum time in seconds between any single operation before
                                            an exception is raised.</span>
                                    </td>
                                </tr>
                                <tr>
                                    <td colspan="2" style="padding-top: 10px; padding-bottom: 10px;">
                                        <asp:UpdatePanel ID="TestUpdatePanel" runat="server">
                                            <ContentTemplate>
                                                <asp:Button ID="TestBtn" runat="server" CssClass="button refresh" Width="90px" Text="Test" OnClick="TestBtn_Click">
                                                </asp:Button>
                                                <asp:Image ID="CheckOKImage" ImageUrl="" runat="server" Style="display: none" CssClass="setupitemresulticon">
                                                </asp:Image>
                                                <span style="display: inline" class="inputname">
                                                    <asp:Label ID="ResultsLabel" Text="" runat="server" CssClass="scriptEvalExceptionLabel">
                                                    </asp:Label></span>
                                            </ContentTemplate>
                                        </asp:UpdatePanel>
                                    </td>
                                </tr>
                            </table>
                            <asp:UpdatePanel ID="ExceptionPanel" runat="server" UpdateMode="Always">
                                <ContentTemplate>
                                    <asp:Label ID="ExceptionLabel" Text="" runat="server">
                                    </asp:Label>
                                </ContentTemplate>
                            </asp:UpdatePanel>
                        </div>
                    </FormModeTemplate>
                    <Columns>
                        <syncfusion:GridColumnDescriptor Name="FTPId" MappingName="FTPId" HeaderText="Id">
                        </syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor Name="Description" MappingName="Description" HeaderText="Description">
                        </syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor Name="UserName" MappingName="UserName" HeaderText="Username">
                        </syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor Name="Address" MappingName="Address" HeaderText="Address">
                        </syncfusion:GridColumnDescriptor>
                    </Columns>
                    <EditFormSettings FormEditMode="Form" />
                    <TopLevelGroupOptions ShowCaption="false" CaptionText="" />
                </TableDescriptor>
                <ButtonBars>
                    <syncfusion:NavigatorBar ButtonBackColor="Control">
                        <BarItems>
                        <syncfusion:ButtonBarItem ButtonBarItemType="Add" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="Save" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="Edit" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="Delete" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="View" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="Cancel" />
                        <syncfusion:ButtonBarItem ButtonBarItemType="Refresh" />
                        </BarItems>
                    </syncfusion:NavigatorBar>
                </ButtonBars>
            </syncfusion:GridGroupingControl>
        </ContentTemplate>
    </asp:UpdatePanel>
</div>
<div>
    <ssbb:ExceptionDisplayHandler ID="ExceptionDisplayHandler" runat="server"></ssbb:ExceptionDisplayHandler>
</div>
