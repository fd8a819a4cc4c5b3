<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.Users" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Src="~/MemberPages/UserConfig.ascx" TagName="UserConfig" TagPrefix="uc1" %>

<div>
    <h3>
        User Setup
    </h3>
    <asp:UpdatePanel ID="GridPanel" runat=server updatemode="Conditional">
        <ContentTemplate>
            <syncfusion:GridGroupingControl ID="UserGrid" runat="server" 
                DataSourceID=UserDataSource EnableCallbacks=false AutoFormat="VS 2008"
                DataSourceCachingMode="ViewState"
                PostBackOnRowDblClick="True" ShowGroupDropArea="False" Width="450px">
                <TableDescriptor AllowNew="True" AllowRemove="True" FormEditMode="InlineFormTemplate">
                    <Columns>
                        <syncfusion:GridColumnDescriptor 
                            HeaderText="User Id" 
                            MappingName="UserName" 
                            Name="UserName">
                        </syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor 
                            HeaderText="User Name" 
                            MappingName="Comment" 
                            Name="Comment">
                        </syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor 
                            HeaderText="Email" 
                            MappingName="Email" 
                            Name="Email">
                        </syncfusion:GridColumnDescriptor>
                    </Columns>
                    <FormModeTemplate>
                        <div>
                            <uc1:UserConfig ID="UserConfig" 
                                runat="server" IsUserAccess="False" 
                                MembershipUser='<%# GetUser() %>' />
                        </div>
                    </FormModeTemplate>
                    <TopLevelGroupOptions CaptionText="" ShowCaption="False" />
                </TableDescriptor>
                <ButtonBars>
                    <syncfusion:NavigatorBar ButtonBackColor="Control">
                        <BarItems>
                            <syncfusion:ButtonBarItem ButtonBarItemType="First"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="DividerSpacer"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="MoveToPrevious"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="RecordNumber"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="MoveToNext"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="Spacer"></syncfusion:ButtonBarItem>
                            <syncfusion:ButtonBarItem ButtonBarItemType="Last"></syncfusion:ButtonBarItem>
                        </BarItems>
                    </syncfusion:NavigatorBar>
                </ButtonBars>
            </syncfusion:GridGroupingControl>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:obJectdataSource ID="UserDataSource" runat="server" 
            SelectMethod="GetMembers" DeleteMethod="Delete" InsertMethod="Insert" 
            OldValuesParameterFormatString="original_{0}" UpdateMethod="Update" 
            TypeName="Pelrobex.Membership.MembershipUserAndProfileODS" >
            <DeleteParameters>
                <asp:Parameter Name="UserName" Type="String" />
            </DeleteParameters>
            <UpdateParameters>
                <asp:Parameter Name="UserName" Type="String" />
                <asp:Parameter Name="email" Type="String" />
                <asp:Parameter Name="isLockedOut" Type="Boolean" />
                <asp:Parameter Name="isApproved" Type="Boolean" />
                <asp:Parameter Name="comment" Type="String" />
                <asp:Parameter Name="lastActivityDate" Type="DateTime" />
                <asp:Parameter Name="lastLoginDate" Type="DateTime" />
                <asp:Parameter Name="language" Type="String" />
                <asp:Parameter Name="isAdmin" Type="Boolean" />
            </UpdateParameters>
            <SelectParameters>
                <asp:Parameter Name="sortData" Type="String" />
            </SelectParameters>
            <InsertParameters>
                <asp:Parameter Name="UserName" Type="String" />
                <asp:Parameter Name="isApproved" Type="Boolean" />
                <asp:Parameter Name="comment" Type="String" />
                <asp:Parameter Name="lastLockoutDate" Type="DateTime" />
                <asp:Parameter Name="creationDate" Type="DateTime" />
                <asp:Parameter Name="email" Type="String" />
                <asp:Parameter Name="lastActivityDate" Type="DateTime" />
                <asp:Parameter Name="providerName" Type="String" />
                <asp:Parameter Name="isLockedOut" Type="Boolean" />
                <asp:Parameter Name="lastLoginDate" Type="DateTime" />
                <asp:Parameter Name="isOnline" Type="Boolean" />
                <asp:Parameter Name="passwordQuestion" Type="String" />
                <asp:Parameter Name="lastPasswordChangedDate" Type="DateTime" />
                <asp:Parameter Name="password" Type="String" />
                <asp:Parameter Name="passwordAnswer" Type="String" />
                <asp:Parameter Name="language" Type="String" />
                <asp:Parameter Name="isAdmin" Type="Boolean" />
            </InsertParameters>
        </asp:obJectdataSource>
</div>
