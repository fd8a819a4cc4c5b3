<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UploadForm.aspx.cs" Inherits="Pelrobex.IManWebUI.Upload.UploadForm" ValidateRequestMode="Disabled" %>

<!DOCTYPE html>
<html>
    <head runat="server">
        <title></title>

        <!-- The following styles provide a way to overlay the standard File/Browse control with something that -->
        <!-- conforms to the standard UI layout. -->
        <style type="text/css">
            #File1 { float: left; }

            .customFile {
                cursor: default;
                filter: alpha(opacity: 0);
                float: left;
                height: 32px;
                margin-left: -225px;
                opacity: 0;
                position: relative;
                width: 219px;
                z-index: 2;
            }

            .fakeButton {
                background: url(../images/upload.png) no-repeat 0px -36px;
                float: left;
                height: 35px;
                position: relative;
                width: 36px;
                z-index: 1;
            }

            .blocker {
                background: url(../images/transparent.gif);
                float: left;
                height: 32px;
                position: relative;
                z-index: 3;
            }

            .wrapper {
                display: inline;
                float: left;
                margin: 1px;
                width: 100%;
            }
        </style>

        <script type="text/javascript">

        //On window load get the input control and create the overlay.
            window.onload = function() {
                jQuery('.customFileInput').each(function() {
                    wraper = document.createElement('div');
                    wraper.className = 'wrapper';
                    fileInput = document.createElement('input');
                    fileInput.value = '';
                    fileInput.setAttribute('type', 'file');
                    var id = this.getAttribute('id');
                    wraper.setAttribute('id', 'wrapper' + id);
                    fileInput.setAttribute('id', id);
                    fileInput.setAttribute('name', id);
                    fileInput.setAttribute('title', 'Import Job');
                    fileInput.className = 'customFile';
                    fileInput.onchange = function() { HandleChanges(id); };
                    //On mouseover and out move the image to the on and off positions.
                    fileInput.onmouseover = function() { jQuery('#bb' + id).css('backgroundPosition', '0 0px'); };
                    fileInput.onmouseout = function() { jQuery('#bb' + id).css('backgroundPosition', '0 -36px'); };
                    bb = document.createElement('div');
                    bb.setAttribute('id', 'bb' + id);
                    bb.className = 'fakeButton';
                    bl = document.createElement('div');
                    bl.setAttribute('id', 'bl' + id);
                    bl.className = 'blocker';
                    wraper.appendChild(bb);
                    wraper.appendChild(bl);
                    wraper.appendChild(fileInput);
                    x = this.parentNode;
                    x.replaceChild(wraper, this);
                });
            };

            function HandleChanges(id) {
                file = document.getElementById(id).value;
                reWin = /.*\\(.*)/;
                var fileTitle = file.replace(reWin, "$1");
                reUnix = /.*\/(.*)/;
                fileTitle = fileTitle.replace(reUnix, "$1");

                var RegExExt = /.*\.(.*)/;
                var ext = fileTitle.replace(RegExExt, "$1");
                if (ext) {
                    var exts = getAllowedExtensions(id).split(',');
                    for (var i = 0; i < exts.length; i++) {
                        var s = exts[i];
                        if (s.length > 1) {
                            var dotPos = s.indexOf('.');
                            if (dotPos !== -1) {
                                s = s.substr(dotPos + 1);
                            }
                        }
                        if (s == '*' || s == ext.toLowerCase()) {
                            jQuery('.hiddenUploadButton').click();
                            return;
                        }
                    }
                    alert('The file must be an Xml document.');
                }
            }

            function getAllowedExtensions(id) {
                if (!(document.getElementById)) {
                    return;
                }
                for (var i = 0; i < uploadFormInitialisation.length; i++) {
                    var info = uploadFormInitialisation[i];
                    if (info.UploadFormControl == id) {
                        return info.AllowedFiles;
                    }
                }
            }
        </script>

    </head>
    <body leftmargin="0px" topmargin="0px" marginwidth="0px" marginheight="0px">
        <form id="form1" runat="server" enctype="multipart/form-data">
            <asp:ScriptManager runat="server" />
            <div id="MyInputs">
                <input type="file" id="FileInput" name="File1" class="customFileInput" runat="server" />
            </div>
            <asp:Button ID="btnUpload" runat="server" Style="display: none" CssClass="hiddenUploadButton" OnClick="Upload_Click" />
        </form>
    </body>
</html>
