/*
 * Applies a batch of node property changes sent from the browser to the server-side diagram model;
 * the method is one part of the partial DiagramWebControl class. OnUpdateNode first records the
 * client's scroll offsets, then parses the JSON in the event arguments into one dictionary per
 * node, finds each node in Model by the full name inside that dictionary and runs every key
 * through a switch that turns strings into booleans, numbers, enum members, colors or nested style
 * objects. Sub-objects such as fill, line, edit, shadow and text styles, labels, ports,
 * decorators, connector end points and headings are each unpacked by their own nested switch over
 * their keys. Once all of a found node's keys are applied, the node and View are handed to the
 * renderer's script manager through SetupChangedData. Keys no switch names are skipped, while a
 * value that fails to parse or cast ends the whole call with an exception, leaving any changes
 * already assigned in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Permissions;
using System.Web.SessionState;
using System.Security.Principal;

////SHARED PROJECTS
using Syncfusion.Diagram;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using Syncfusion.Windows.Forms.Tools.Iterator;
using Syncfusion.Serialization;
using Syncfusion.ComponentModel;
using Syncfusion.Web;
using Syncfusion.Licensing;
using Syncfusion.Windows.Forms.Tools;
using System.Web.Script.Serialization;
using Syncfusion.Workflow;


namespace Syncfusion.Web.UI.WebControls.Diagram
{
    //Summary:
    //  ASP.NET web control that implements Microsoft JavaScript Object Notation (JSON) data object exchange.
    public partial class DiagramWebControl : CallbackWebControl
    , IWaitingPopupAutoFormat
    , Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider
    , System.ComponentModel.ISupportInitialize
    , System.Web.UI.IPostBackEventHandler
    {

        /// Represents the abstract logic to update node.
        /// Updates node properties in the diagram server control sent from the client while 
        /// User performs node operations, such as resize.Etc.
        protected virtual void OnUpdateNode(UpdateNodeEventArgs e)
        {
            // The scroll position is stored before any node is touched, so it is recorded even
            // when the JSON holds no entries, when every named node is missing, or when a later
            // parse throws partway through the batch.
            m_rbRenderer.ScriptManager.SetupLeftTopScrollPosition(e.ScrollLeft, e.ScrollTop);
            // The JSON in NodeArgs is read by this serializer. Nested JSON objects come back as
            // Dictionary<string, object>, and JSON numbers come back boxed as int, long or
            // decimal. That is why every leaf value below is turned back into text with ToString
            // and then parsed into the target type.
            JavaScriptSerializer nodeSerializer = new JavaScriptSerializer();
            // NodeArgs must hold a JSON object whose members are themselves objects, one per node.
            // An illustrative payload is
            // {"a":{"FullName":"Box","Size":{"Width":120,"Height":60},"Visible":true}}, which
            // resizes the node named Box to 120 by 60 and makes it visible.
            Dictionary<string, object> properties = nodeSerializer.Deserialize<Dictionary<System.String, System.Object>>(e.NodeArgs);
            // This second instance is used only for ConvertToType, which maps the already
            // deserialized object graph onto the requested dictionary type without parsing any
            // text again.
            JavaScriptSerializer convertSerializer = new JavaScriptSerializer();
            // The outer keys are only used to reach each entry. The node to update is chosen by
            // the FullName inside the entry, not by the key, so two entries naming the same node
            // are both applied to it in turn, the second overwriting whatever the first set.
            foreach (string key in properties.Keys)
            {
                // ConvertToType needs the entry to be a JSON object. A number, string or array in
                // this position throws and stops the remaining entries from being processed.
                Dictionary<string, object> values = convertSerializer.ConvertToType<Dictionary<string, object>>(properties[key]);

                // The search starts at Model itself. FullName is required: the Dictionary indexer
                // throws KeyNotFoundException when the key is absent, and that ends the whole call
                // rather than just skipping this entry.
                Syncfusion.Windows.Forms.Diagram.Node node = Model.GetChildByFullName(Model, values["FullName"].ToString());
                // A name that matches no node skips the entry silently. Its other keys are never
                // read, and SetupChangedData is not called for it, so nothing about that entry
                // reaches the renderer.
                if (node != null)
                {
                    // Every key of the entry is visited, FullName included; FullName matches no
                    // case and falls through. A JSON true prints as "True", which Boolean.Parse
                    // accepts. int.Parse rejects fractional text, so a value such as 2.5 sent for
                    // an int property throws FormatException.
                    foreach (string propkey in values.Keys)
                    {
                        // Cases that depend on a node type test it with "is" and quietly ignore
                        // the key for other types. The three connector flag cases further down
                        // cast without a test, so they require a ConnectorBase node.
                        switch (propkey)
                        {
                            case "EnableCentralPort":
                                node.EnableCentralPort = Boolean.Parse(values[propkey].ToString());
                                break;
                            // PinPoint casts the nested value directly instead of calling
                            // ConvertToType, which works because the serializer already built a
                            // Dictionary<string, object> for it. Both X and Y must be present:
                            // {"X":50,"Y":40} sets the pin point to (50, 40), while a missing
                            // coordinate throws KeyNotFoundException.
                            case "PinPoint":
                                Dictionary<string, object> pinPointXY = (Dictionary<string, object>)values["PinPoint"];
                                float X = float.Parse(pinPointXY["X"].ToString());
                                float Y = float.Parse(pinPointXY["Y"].ToString());
                                node.PinPoint = new PointF(X, Y);
                                break;
                            // Width and Height are always replaced together.
                            // {"Width":120,"Height":60} becomes SizeF(120, 60); a payload holding
                            // only one of the two throws instead of keeping the other dimension.
                            case "Size":
                                Dictionary<string, object> SizeWandH = (Dictionary<string, object>)values["Size"];
                                float Width = float.Parse(SizeWandH["Width"].ToString());
                                float Height = float.Parse(SizeWandH["Height"].ToString());
                                node.Size = new SizeF(Width, Height);
                                break;
                            // The client key is DrawPort, singular, but it sets the DrawPorts
                            // property; the payload must use the spelling in the case label
                            // exactly.
                            case "DrawPort":
                                node.DrawPorts = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "PrintPorts":
                                node.PrintPorts = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "MeasurementUnit":
                                // Enum.Parse is called without ignoreCase, so the text must match
                                // a MeasureUnits member name exactly or be a numeric string.
                                // Unknown text throws ArgumentException. The same rule holds for
                                // every Enum.Parse call in this method.
                                node.MeasurementUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), values[propkey].ToString());
                                break;
                            case "ZOrder":
                                // An integer string such as "3" becomes a z-order of 3; a value
                                // like "3.0" is rejected by int.Parse and throws rather than being
                                // rounded.
                                node.ZOrder = int.Parse(values[propkey].ToString());
                                break;
                            case "LineHitTestPadding":
                                node.LineHitTestPadding = float.Parse(values[propkey].ToString());
                                break;
                            case "TreatAsObstacle":
                                node.TreatAsObstacle = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "Shading":
                                // Shading is accepted only for FilledPath nodes. For any other
                                // node the value is never read or parsed, so even an invalid
                                // string passes without error.
                                if (node is Syncfusion.Windows.Forms.Diagram.FilledPath)
                                    ((Syncfusion.Windows.Forms.Diagram.FilledPath)node).EnableShading = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "NodeScale":
                                // Built the same way as Size but into a PageScale.
                                // {"Width":2,"Height":0.5} yields PageScale(2, 0.5); both keys are
                                // required.
                                Dictionary<string, object> NodeScaleValues = (Dictionary<string, object>)values["NodeScale"];
                                float nodeScaleWidth = float.Parse(NodeScaleValues["Width"].ToString());
                                float nodeScaleHeight = float.Parse(NodeScaleValues["Height"].ToString());
                                node.NodeScale = new Syncfusion.Windows.Forms.Diagram.PageScale(nodeScaleWidth, nodeScaleHeight);
                                break;
                            case "Visible":
                                node.Visible = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "FillStyle":
                                // The FillStyle value is converted before the node type is tested,
                                // so a malformed value throws even for nodes that are not
                                // FilledPath and would otherwise have ignored the key.
                                Dictionary<string, object> fillStyleDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["FillStyle"]);
                                if (node is Syncfusion.Windows.Forms.Diagram.FilledPath)
                                {
                                    Syncfusion.Windows.Forms.Diagram.FilledPath filledNode = node as Syncfusion.Windows.Forms.Diagram.FilledPath;
                                    // Each key writes into the node's existing FillStyle, so keys
                                    // not sent keep their current values. A partial update such as
                                    // {"Color":"Red"} changes only the fill color.
                                    foreach (string filKey in fillStyleDictionary.Keys)
                                    {
                                        switch (filKey)
                                        {
                                            case "Color":
                                                // Color.FromName resolves known color names such as
                                                // "Red" or "CornflowerBlue". A string it does not
                                                // recognise, a hex code for instance, does not
                                                // throw; it yields a color whose ARGB components are
                                                // all zero.
                                                filledNode.FillStyle.Color = Color.FromName(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "ForeColor":
                                                filledNode.FillStyle.ForeColor = Color.FromName(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "ColorAlphaFactor":
                                                // Alpha factors are parsed as int, so only whole
                                                // numbers are accepted here and in the matching
                                                // shadow keys.
                                                filledNode.FillStyle.ColorAlphaFactor = int.Parse(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "ForeColorAlphaFactor":
                                                filledNode.FillStyle.ForeColorAlphaFactor = int.Parse(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "Type":
                                                // Type picks a FillStyleType member. The gradient,
                                                // hatch and path brush keys are assigned whatever
                                                // Type holds, one after another in the order the
                                                // keys are enumerated.
                                                filledNode.FillStyle.Type = (FillStyleType)Enum.Parse(typeof(FillStyleType), fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "GradientAngle":
                                                filledNode.FillStyle.GradientAngle = float.Parse(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "GradientCenter":
                                                filledNode.FillStyle.GradientCenter = float.Parse(fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "HatchBrushStyle":
                                                filledNode.FillStyle.HatchBrushStyle = (System.Drawing.Drawing2D.HatchStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.HatchStyle), fillStyleDictionary[filKey].ToString());
                                                break;
                                            case "PathBrushStyle":
                                                filledNode.FillStyle.PathBrushStyle = (PathGradientBrushStyle)Enum.Parse(typeof(PathGradientBrushStyle), fillStyleDictionary[filKey].ToString());
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "LineStyle":
                                // LineStyle is applied to every node, with no type test. Like the
                                // fill style, keys that are not sent leave the matching line
                                // properties unchanged.
                                Dictionary<string, object> lineStyleDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["LineStyle"]);
                                foreach (string lineKey in lineStyleDictionary.Keys)
                                {
                                    switch (lineKey)
                                    {
                                        case "LineColor":
                                            // The line color goes through Color.FromName, so a
                                            // name such as "Black" works and an unrecognised
                                            // string gives an all-zero color.
                                            node.LineStyle.LineColor = Color.FromName(lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "DashCap":
                                            // DashCap, DashStyle, EndCap and LineJoin all parse
                                            // into System.Drawing.Drawing2D enums, using member
                                            // names such as "Round", "Dash" or "Miter".
                                            node.LineStyle.DashCap = (System.Drawing.Drawing2D.DashCap)Enum.Parse(typeof(System.Drawing.Drawing2D.DashCap), lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "DashOffset":
                                            node.LineStyle.DashOffset = float.Parse(lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "DashPattern":
                                            // Only a single number is taken and wrapped in a
                                            // one-element array, so "4" becomes {4}. A JSON array
                                            // prints as its type name, which float.Parse rejects
                                            // with FormatException.
                                            node.LineStyle.DashPattern = new float[] { float.Parse(lineStyleDictionary[lineKey].ToString()) };
                                            break;
                                        case "DashStyle":
                                            node.LineStyle.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "EndCap":
                                            node.LineStyle.EndCap = (System.Drawing.Drawing2D.LineCap)Enum.Parse(
                                            typeof(System.Drawing.Drawing2D.LineCap), lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "LineJoin":
                                            node.LineStyle.LineJoin = (System.Drawing.Drawing2D.LineJoin)Enum.Parse(
                                            typeof(System.Drawing.Drawing2D.LineJoin), lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "LineWidth":
                                            // Line width and miter limit accept fractional values,
                                            // since both go through float.Parse.
                                            node.LineStyle.LineWidth = float.Parse(lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "MeasureUnit":
                                            node.LineStyle.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), lineStyleDictionary[lineKey].ToString());
                                            break;
                                        case "MiterLimit":
                                            node.LineStyle.MiterLimit = float.Parse(lineStyleDictionary[lineKey].ToString());
                                            break;

                                    }
                                }
                                break;
                            case "EditStyle":
                                // EditStyle is applied to every node type. All of its keys are
                                // booleans except DefaultHandleEditMode, which is an enum name.
                                Dictionary<string, object> EditStyleDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["EditStyle"]);
                                foreach (string editKey in EditStyleDictionary.Keys)
                                {
                                    switch (editKey)
                                    {
                                        case "AllowChangeHeight":
                                            // For example
                                            // {"AllowChangeHeight":false,"AllowRotate":false}
                                            // turns off height changes and rotation while the
                                            // other edit flags keep their values.
                                            node.EditStyle.AllowChangeHeight = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowChangeWidth":
                                            node.EditStyle.AllowChangeWidth = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowDelete":
                                            node.EditStyle.AllowDelete = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowMoveX":
                                            node.EditStyle.AllowMoveX = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowMoveY":
                                            node.EditStyle.AllowMoveY = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowRotate":
                                            node.EditStyle.AllowRotate = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowSelect":
                                            node.EditStyle.AllowSelect = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AllowVertexEdit":
                                            node.EditStyle.AllowVertexEdit = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "AspectRatio":
                                            // AspectRatio is a true or false flag here, not a
                                            // numeric ratio.
                                            node.EditStyle.AspectRatio = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "DefaultHandleEditMode":
                                            // The text must name a HandleEditMode member exactly.
                                            node.EditStyle.DefaultHandleEditMode = (HandleEditMode)Enum.Parse(typeof(HandleEditMode), EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "Enabled":
                                            node.EditStyle.Enabled = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "HidePinPoint":
                                            node.EditStyle.HidePinPoint = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                        case "HideRotationHandle":
                                            node.EditStyle.HideRotationHandle = Boolean.Parse(EditStyleDictionary[editKey].ToString());
                                            break;
                                    }
                                }
                                break;
                            case "ShadowStyle":
                                // ShadowStyle repeats the fill color and alpha keys and adds
                                // Visible and two offsets. Like LineStyle and EditStyle it is
                                // applied to any node type without a test.
                                Dictionary<string, object> shadowStyleDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["ShadowStyle"]);
                                foreach (string shadowKey in shadowStyleDictionary.Keys)
                                {
                                    switch (shadowKey)
                                    {
                                        case "Color":
                                            node.ShadowStyle.Color = Color.FromName(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "ForeColor":
                                            node.ShadowStyle.ForeColor = Color.FromName(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "ColorAlphaFactor":
                                            node.ShadowStyle.ColorAlphaFactor = int.Parse(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "ForeColorAlphaFactor":
                                            node.ShadowStyle.ForeColorAlphaFactor = int.Parse(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "Visible":
                                            node.ShadowStyle.Visible = Boolean.Parse(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "OffsetX":
                                            // The offsets are separate keys, so one of them can
                                            // change alone, unlike PinPoint and Size where both
                                            // parts are required.
                                            node.ShadowStyle.OffsetX = float.Parse(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                        case "OffsetY":
                                            node.ShadowStyle.OffsetY = float.Parse(shadowStyleDictionary[shadowKey].ToString());
                                            break;
                                    }
                                }
                                break;
                            case "CurveRadius":
                                // CurveRadius applies only to RoundRect nodes and is ignored for
                                // every other type.
                                if (node is Syncfusion.Windows.Forms.Diagram.RoundRect)
                                    ((Syncfusion.Windows.Forms.Diagram.RoundRect)node).CurveRadius = float.Parse(values[propkey].ToString());
                                break;
                            case "Text":
                                // TextNode is tested before RichTextNode. Because of the else, at
                                // most one of the two assignments runs, and a node of neither type
                                // ignores the text.
                                if (node is TextNode)
                                    ((Syncfusion.Windows.Forms.Diagram.TextNode)node).Text = values[propkey].ToString();
                                else if (node is RichTextNode)
                                    ((Syncfusion.Windows.Forms.Diagram.RichTextNode)node).Text = values[propkey].ToString();
                                break;
                            case "TextFormat":
                                // Unlike FillStyle, the TextFormat value is converted only inside
                                // the TextNode test, so for other nodes the value is never
                                // examined and cannot throw.
                                if (node is TextNode)
                                {
                                    TextNode textNode = node as TextNode;
                                    Dictionary<string, object> TextFormatDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["TextFormat"]);
                                    foreach (string textKey in TextFormatDictionary.Keys)
                                    {
                                        switch (textKey)
                                        {
                                            case "DirectionRightToLeft":
                                                // Each text format flag is written straight onto the
                                                // text node; flags that are not sent keep their
                                                // values.
                                                textNode.DirectionRightToLeft = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "DirectionVertical":
                                                textNode.DirectionVertical = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "FitBlackBox":
                                                textNode.FitBlackBox = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "LineLimit":
                                                textNode.LineLimit = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "MeasureTrailingSpaces":
                                                textNode.MeasureTrailingSpaces = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "ReadOnly":
                                                textNode.ReadOnly = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "NoClip":
                                                textNode.NoClip = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "WrapText":
                                                textNode.WrapText = Boolean.Parse(TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "TextCase":
                                                // TextCase parses into TextCases.
                                                textNode.TextCase = (TextCases)Enum.Parse(typeof(TextCases), TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "HorizontalAlignment":
                                                // Both alignments parse into
                                                // System.Drawing.StringAlignment, whose members are
                                                // Near, Center and Far.
                                                textNode.HorizontalAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), TextFormatDictionary[textKey].ToString());
                                                break;
                                            case "VerticalAlignment":
                                                textNode.VerticalAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), TextFormatDictionary[textKey].ToString());
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "Labels":

                                // The fresh, empty collection is the fallback when the node is
                                // neither PathNode nor Group; the index lookup below then runs
                                // against that empty collection.
                                LabelCollection nodeLabelCollection = new LabelCollection();
                                Syncfusion.Windows.Forms.Diagram.Label labelObj = null;

                                if (node is Syncfusion.Windows.Forms.Diagram.PathNode)
                                {
                                    nodeLabelCollection = ((Syncfusion.Windows.Forms.Diagram.PathNode)node).Labels;
                                }
                                else if (node is Syncfusion.Windows.Forms.Diagram.Group)
                                {
                                    nodeLabelCollection = ((Syncfusion.Windows.Forms.Diagram.Group)node).Labels;
                                }

                                // One update changes one label. The Index key selects it, and
                                // Index is also visited by the key loop below, where it matches no
                                // case and is skipped.
                                Dictionary<string, object> LabelsDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["Labels"]);
                                // Index must be present and is parsed with int.Parse, so
                                // {"Index":0,"Text":"Start"} edits the first label's text. The
                                // explicit cast throws if the item found is not a Label.
                                labelObj = (Syncfusion.Windows.Forms.Diagram.Label)nodeLabelCollection[int.Parse(LabelsDictionary["Index"].ToString())];
                                // The null check covers the collection returning null at that
                                // position; in that case none of the label keys are applied.
                                if (labelObj != null)
                                {
                                    foreach (string lblkey in LabelsDictionary.Keys)
                                    {
                                        switch (lblkey)
                                        {
                                            case "AdjustRotateAngle":
                                                labelObj.AdjustRotateAngle = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "BackGroundColor":
                                                // The key keeps the spelling BackGroundColor, with a
                                                // capital G, and sets the color of the label's
                                                // BackgroundStyle.
                                                labelObj.BackgroundStyle.Color = Color.FromName(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "DirectionRightToLeft":
                                                labelObj.DirectionRightToLeft = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "DirectionVertical":
                                                labelObj.DirectionVertical = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "FitBlackBox":
                                                labelObj.FitBlackBox = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "HorizontalAlignment":
                                                labelObj.HorizontalAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "LineLimit":
                                                labelObj.LineLimit = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "MeasureTrailingSpaces":
                                                labelObj.MeasureTrailingSpaces = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "MeasureUnit":
                                                // The label's MeasureUnit is separate from the
                                                // node's MeasurementUnit key; the two keys have
                                                // different spellings.
                                                labelObj.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Name":
                                                labelObj.Name = LabelsDictionary[lblkey].ToString();
                                                break;
                                            case "NoClip":
                                                labelObj.NoClip = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "OffsetX":
                                                labelObj.OffsetX = float.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "OffsetY":
                                                labelObj.OffsetY = float.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Position":
                                                labelObj.Position = (Syncfusion.Windows.Forms.Diagram.Position)Enum.Parse(typeof(Syncfusion.Windows.Forms.Diagram.Position),
                                                LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "ReadOnly":
                                                labelObj.ReadOnly = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "SizeToNode":
                                                labelObj.SizeToNode = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Text":
                                                // Text and Name are taken verbatim from the JSON
                                                // string without any parsing.
                                                labelObj.Text = LabelsDictionary[lblkey].ToString();
                                                break;
                                            case "TextCase":
                                                labelObj.TextCase = (TextCases)Enum.Parse(typeof(TextCases), LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "UpdatePosition":
                                                labelObj.UpdatePosition = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "VerticalAlignment":
                                                labelObj.VerticalAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Visible":
                                                labelObj.Visible = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "WrapText":
                                                labelObj.WrapText = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Bold":
                                                // Bold, Italic, Strikeout and Underline are separate
                                                // boolean flags on FontStyle, while Style sets a
                                                // System.Drawing.FontStyle value. If both kinds
                                                // arrive in one update they are assigned in key
                                                // order.
                                                labelObj.FontStyle.Bold = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "FontFamily":
                                                // FontFamily is stored as the raw string given; no
                                                // check that the family exists is made here.
                                                labelObj.FontStyle.Family = LabelsDictionary[lblkey].ToString();
                                                break;
                                            case "Italic":
                                                labelObj.FontStyle.Italic = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "PointSize":
                                                // PointSize and Size are separate keys on the same
                                                // font style, and both accept fractional values.
                                                labelObj.FontStyle.PointSize = float.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Size":
                                                labelObj.FontStyle.Size = float.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Strikeout":
                                                labelObj.FontStyle.Strikeout = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Style":
                                                // System.Drawing.FontStyle is a flags enum, so
                                                // Enum.Parse accepts a comma-separated list such as
                                                // "Bold, Italic" as well as a single name.
                                                labelObj.FontStyle.Style = (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "Underline":
                                                labelObj.FontStyle.Underline = Boolean.Parse(LabelsDictionary[lblkey].ToString());
                                                break;
                                            case "FontColor":
                                                // FontColor goes into FontColorStyle, not into
                                                // FontStyle, and follows the same Color.FromName
                                                // rule as the other colors.
                                                labelObj.FontColorStyle.Color = Color.FromName(LabelsDictionary[lblkey].ToString());
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "Ports":
                                Syncfusion.Windows.Forms.Diagram.ConnectionPoint nodePort = null;
                                // One update changes one port. Index is required and, as with
                                // labels, is also seen by the key loop and skipped there.
                                Dictionary<string, object> portsDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["Ports"]);
                                // The port is fetched by position from node.Ports, so
                                // {"Index":1,"Visible":false} hides the second port.
                                nodePort = node.Ports[int.Parse(portsDictionary["Index"].ToString())];
                                if (nodePort != null)
                                {
                                    foreach (string portkey in portsDictionary.Keys)
                                    {
                                        switch (portkey)
                                        {
                                            case "DrawCentralPort":
                                                // DrawCentralPort applies only when the selected
                                                // port is a CentralPort; other ports ignore the key.
                                                if (nodePort is CentralPort)
                                                    ((CentralPort)nodePort).DrawCentralPort = Boolean.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "ConnectionPointSize":
                                                // ConnectionPointSize is an enum name, while the
                                                // Size key further down is a plain integer.
                                                nodePort.ConnectionPointSize = (Syncfusion.Windows.Forms.Diagram.ConnectionPointSize)Enum.Parse(typeof(Syncfusion.Windows.Forms.Diagram.ConnectionPointSize), portsDictionary[portkey].ToString());
                                                break;
                                            case "ConnectionPointType":
                                                nodePort.ConnectionPointType = (ConnectionPointType)Enum.Parse(typeof(ConnectionPointType), portsDictionary[portkey].ToString());
                                                break;
                                            case "ConnectionsLimit":
                                                nodePort.ConnectionsLimit = int.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "Color":
                                                // Color and LineColor go into the port's own
                                                // FillStyle and LineStyle, not those of the node.
                                                nodePort.FillStyle.Color = Color.FromName(portsDictionary[portkey].ToString());
                                                break;
                                            case "LineColor":
                                                nodePort.LineStyle.LineColor = Color.FromName(portsDictionary[portkey].ToString());
                                                break;
                                            case "OffsetX":
                                                nodePort.OffsetX = float.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "OffsetY":
                                                nodePort.OffsetY = float.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "Position":
                                                nodePort.Position = (Syncfusion.Windows.Forms.Diagram.Position)Enum.Parse(typeof(Syncfusion.Windows.Forms.Diagram.Position),
                                                portsDictionary[portkey].ToString());
                                                break;
                                            case "Size":
                                                // int.Parse again, so a port size must be a whole
                                                // number.
                                                nodePort.Size = int.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "Visible":
                                                nodePort.Visible = Boolean.Parse(portsDictionary[portkey].ToString());
                                                break;
                                            case "VisualType":
                                                nodePort.VisualType = (PortVisualType)Enum.Parse(typeof(PortVisualType), portsDictionary[portkey].ToString());
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "HeadDecorator":
                                // The decorator value is converted before the LineBase test, so a
                                // malformed value throws for any node type.
                                Dictionary<string, object> headDecoratorDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["HeadDecorator"]);
                                // Decorators exist only on LineBase nodes, and the head and tail
                                // cases differ only in which decorator they edit.
                                if (node is Syncfusion.Windows.Forms.Diagram.LineBase)
                                {
                                    Syncfusion.Windows.Forms.Diagram.LineBase lineBase = node as Syncfusion.Windows.Forms.Diagram.LineBase;
                                    Syncfusion.Windows.Forms.Diagram.Decorator headDecorator = lineBase.HeadDecorator;
                                    // A line with no head decorator ignores every key sent for it.
                                    if (headDecorator != null)
                                    {
                                        foreach (string headKey in headDecoratorDictionary.Keys)
                                        {
                                            switch (headKey)
                                            {
                                                case "DecoratorShape":
                                                    headDecorator.DecoratorShape = (DecoratorShape)Enum.Parse(typeof(DecoratorShape),
                                                    headDecoratorDictionary[headKey].ToString());
                                                    break;
                                                case "Size":
                                                    // Decorator Size is a nested object cast directly.
                                                    // {"Width":8,"Height":6} yields SizeF(8, 6), and
                                                    // both keys are required.
                                                    Dictionary<string, object> headDecoratorSizes = (Dictionary<string, object>)headDecoratorDictionary["Size"];
                                                    float width = float.Parse(headDecoratorSizes["Width"].ToString());
                                                    float height = float.Parse(headDecoratorSizes["Height"].ToString());
                                                    headDecorator.Size = new SizeF(width, height);
                                                    break;
                                                case "Color":
                                                    headDecorator.FillStyle.Color = Color.FromName(headDecoratorDictionary[headKey].ToString());
                                                    break;
                                                case "LineColor":
                                                    headDecorator.LineStyle.LineColor = Color.FromName(headDecoratorDictionary[headKey].ToString());
                                                    break;
                                                case "MeasureUnit":
                                                    headDecorator.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), headDecoratorDictionary[headKey].ToString());
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "TailDecorator":
                                // Same steps as the head case, applied to the tail decorator.
                                Dictionary<string, object> tailDecoratorDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["TailDecorator"]);
                                if (node is Syncfusion.Windows.Forms.Diagram.LineBase)
                                {
                                    Syncfusion.Windows.Forms.Diagram.LineBase lineBase = node as Syncfusion.Windows.Forms.Diagram.LineBase;
                                    Syncfusion.Windows.Forms.Diagram.Decorator tailDecorator = lineBase.TailDecorator;
                                    if (tailDecorator != null)
                                    {
                                        foreach (string tailKey in tailDecoratorDictionary.Keys)
                                        {
                                            switch (tailKey)
                                            {
                                                case "DecoratorShape":
                                                    tailDecorator.DecoratorShape = (DecoratorShape)Enum.Parse(typeof(DecoratorShape),
                                                     tailDecoratorDictionary[tailKey].ToString());
                                                    break;
                                                case "Size":
                                                    Dictionary<string, object> tailDecoratorSizes = (Dictionary<string, object>)tailDecoratorDictionary["Size"];
                                                    float width = float.Parse(tailDecoratorSizes["Width"].ToString());
                                                    float height = float.Parse(tailDecoratorSizes["Height"].ToString());
                                                    tailDecorator.Size = new SizeF(width, height);
                                                    break;
                                                case "Color":
                                                    tailDecorator.FillStyle.Color = Color.FromName(tailDecoratorDictionary[tailKey].ToString());
                                                    break;
                                                case "LineColor":
                                                    tailDecorator.LineStyle.LineColor = Color.FromName(tailDecoratorDictionary[tailKey].ToString());
                                                    break;
                                                case "MeasureUnit":
                                                    tailDecorator.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), tailDecoratorDictionary[tailKey].ToString());
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;

                            case "HeadEndPoint":
                                Syncfusion.Windows.Forms.Diagram.EndPoint headEndPoint = null;
                                // The end point value is converted before the ConnectorBase test,
                                // so a malformed value throws even for nodes that would ignore it.
                                Dictionary<string, object> headEndPointDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["HeadEndPoint"]);
                                // End points exist only on ConnectorBase nodes; for any other node
                                // these keys are skipped.
                                if (node is Syncfusion.Windows.Forms.Diagram.ConnectorBase)
                                {
                                    headEndPoint = ((Syncfusion.Windows.Forms.Diagram.ConnectorBase)node).HeadEndPoint;
                                    // A connector with no head end point ignores every key sent
                                    // for it.
                                    if (headEndPoint != null)
                                    {
                                        foreach (string headEndPKey in headEndPointDictionary.Keys)
                                        {
                                            switch (headEndPKey)
                                            {
                                                case "AllowMoveX":
                                                    headEndPoint.AllowMoveX = Boolean.Parse(headEndPointDictionary[headEndPKey].ToString());
                                                    break;
                                                case "AllowMoveY":
                                                    headEndPoint.AllowMoveY = Boolean.Parse(headEndPointDictionary[headEndPKey].ToString());
                                                    break;
                                                case "Location":
                                                    // Location needs both X and Y. {"X":10,"Y":20}
                                                    // places the head end point at (10, 20), and a
                                                    // MeasureUnit key in the same object is assigned
                                                    // before or after it according to key order.
                                                    Dictionary<string, object> headPointXY = (Dictionary<string, object>)headEndPointDictionary["Location"];
                                                    float locationX = float.Parse(headPointXY["X"].ToString());
                                                    float locationY = float.Parse(headPointXY["Y"].ToString());
                                                    headEndPoint.Location = new PointF(locationX, locationY);
                                                    break;
                                                case "MeasureUnit":
                                                    headEndPoint.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), headEndPointDictionary[headEndPKey].ToString());
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "TailEndPoint":
                                Syncfusion.Windows.Forms.Diagram.EndPoint tailEndPoint = null;
                                // Same steps as the head end point, applied to the tail end point.
                                Dictionary<string, object> tailEndPointDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["TailEndPoint"]);
                                if (node is Syncfusion.Windows.Forms.Diagram.ConnectorBase)
                                {
                                    tailEndPoint = ((Syncfusion.Windows.Forms.Diagram.ConnectorBase)node).TailEndPoint;
                                    if (tailEndPoint != null)
                                    {
                                        foreach (string tailEndPKey in tailEndPointDictionary.Keys)
                                        {
                                            switch (tailEndPKey)
                                            {
                                                case "AllowMoveX":
                                                    tailEndPoint.AllowMoveX = Boolean.Parse(tailEndPointDictionary[tailEndPKey].ToString());
                                                    break;
                                                case "AllowMoveY":
                                                    tailEndPoint.AllowMoveY = Boolean.Parse(tailEndPointDictionary[tailEndPKey].ToString());
                                                    break;
                                                case "Location":
                                                    // Location follows the same rule as the head: both X
                                                    // and Y are required.
                                                    Dictionary<string, object> tailPointXY = (Dictionary<string, object>)tailEndPointDictionary["Location"];
                                                    float locationX = float.Parse(tailPointXY["X"].ToString());
                                                    float locationY = float.Parse(tailPointXY["Y"].ToString());
                                                    tailEndPoint.Location = new PointF(locationX, locationY);
                                                    break;
                                                case "MeasureUnit":
                                                    tailEndPoint.MeasureUnit = (MeasureUnits)Enum.Parse(typeof(MeasureUnits), tailEndPointDictionary[tailEndPKey].ToString());
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "LineRoutingEnabled":
                                ((Syncfusion.Windows.Forms.Diagram.ConnectorBase)node).LineRoutingEnabled = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "LineBridgingEnabled":
                                ((Syncfusion.Windows.Forms.Diagram.ConnectorBase)node).LineBridgingEnabled = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "BridgeStyle":
                                ((Syncfusion.Windows.Forms.Diagram.ConnectorBase)node).BridgeStyle = (BridgeStyle)Enum.Parse(typeof(BridgeStyle), values[propkey].ToString());
                                break;
                            case "BackgroundColor":
                                // BackgroundColor and UseBitmap apply only to RichTextNode nodes
                                // and are ignored for every other type.
                                if (node is Syncfusion.Windows.Forms.Diagram.RichTextNode)
                                {
                                    ((Syncfusion.Windows.Forms.Diagram.RichTextNode)node).BackgroundColor = Color.FromName(values[propkey].ToString());
                                }
                                break;
                            case "UseBitmap":
                                if (node is Syncfusion.Windows.Forms.Diagram.RichTextNode)
                                {
                                    ((Syncfusion.Windows.Forms.Diagram.RichTextNode)node).UseBitmap = Boolean.Parse(values[propkey].ToString());
                                }
                                break;
                            case "Heading":
                                // Heading carries three connector settings in one object. It is
                                // converted before the type test, so a malformed value throws for
                                // any node type.
                                Dictionary<string, object> connectorHeadingDictionary = convertSerializer.ConvertToType<Dictionary<string, object>>(values["Heading"]);
                                if (node is Syncfusion.Windows.Forms.Diagram.ConnectorBase)
                                {
                                    Syncfusion.Windows.Forms.Diagram.ConnectorBase connectorBase=node as Syncfusion.Windows.Forms.Diagram.ConnectorBase;
                                    foreach (string connHeadKey in connectorHeadingDictionary.Keys)
                                    {
                                        switch (connHeadKey)
                                        {
                                            case "HeadingDistance":
                                            // HeadingDistance accepts fractional values through
                                            // float.Parse.
                                            connectorBase.HeadingDistance=float.Parse(connectorHeadingDictionary[connHeadKey].ToString());
                                            break;
                                            case "HeadingHead":
                                            // HeadingHead and HeadingTail parse into
                                            // CompassHeading member names, with the usual
                                            // exact-case rule.
                                            connectorBase.HeadingHead = (Syncfusion.Windows.Forms.Diagram.CompassHeading)Enum.Parse(
                                            typeof(Syncfusion.Windows.Forms.Diagram.CompassHeading), connectorHeadingDictionary[connHeadKey].ToString());
                                            break;
                                            case "HeadingTail":
                                            connectorBase.HeadingTail = (Syncfusion.Windows.Forms.Diagram.CompassHeading)Enum.Parse(
                                            typeof(Syncfusion.Windows.Forms.Diagram.CompassHeading), connectorHeadingDictionary[connHeadKey].ToString());
                                            break;     
                                        }
                                    }
                                }

                                break;
                            case "MoveConnectedSegments":
                                // MoveConnectedSegments applies only to OrthogonalConnector nodes.
                                if (node is Syncfusion.Windows.Forms.Diagram.OrthogonalConnector)
                                    ((Syncfusion.Windows.Forms.Diagram.OrthogonalConnector)node).MoveConnectedSegments = Boolean.Parse(values[propkey].ToString());
                                break;
                            case "Image":
                                if (node is Syncfusion.Windows.Forms.Diagram.BitmapNode)
                                {
                                    // The string is passed through GetApplicationFilePath and the
                                    // result is opened as a new Bitmap, which replaces the node's
                                    // image. The Bitmap constructor throws when the file cannot be
                                    // opened or read as an image, and that ends the call.
                                    Bitmap bmp = new System.Drawing.Bitmap(GetApplicationFilePath(values[propkey].ToString()));
                                    ((Syncfusion.Windows.Forms.Diagram.BitmapNode)node).Image = bmp;
                                }
                                break;                        
                            case "StartAngle":
                                // StartAngle and SweepAngle apply only to CircularArc nodes and
                                // accept fractional values.
                                if (node is Syncfusion.Windows.Forms.Diagram.CircularArc)
                                    ((Syncfusion.Windows.Forms.Diagram.CircularArc)node).StartAngle = float.Parse(values[propkey].ToString());
                                break;
                            case "SweepAngle":
                                if (node is Syncfusion.Windows.Forms.Diagram.CircularArc)
                                    ((Syncfusion.Windows.Forms.Diagram.CircularArc)node).SweepAngle = float.Parse(values[propkey].ToString());
                                break;
                            case "Type":
                                // The Type key is shared by two node types and parsed into a
                                // different enum for each: ArcType for CircularArc and
                                // SemiCircleType for SemiCircle. CircularArc is tested first, and
                                // any other node ignores the key. The fill style's own Type key is
                                // separate, since it lives inside the FillStyle object.
                                if (node is Syncfusion.Windows.Forms.Diagram.CircularArc)
                                    ((Syncfusion.Windows.Forms.Diagram.CircularArc)node).Type =
                                         (Syncfusion.Windows.Forms.Diagram.ArcType)Enum.Parse(typeof(Syncfusion.Windows.Forms.Diagram.ArcType), values[propkey].ToString());
                                else if (node is Syncfusion.Windows.Forms.Diagram.SemiCircle)
                                    ((Syncfusion.Windows.Forms.Diagram.SemiCircle)node).Type =
                                         (Syncfusion.Windows.Forms.Diagram.SemiCircleType)Enum.Parse(typeof(Syncfusion.Windows.Forms.Diagram.SemiCircleType), values[propkey].ToString());
                                break;

                        }
                    }
                    // This call runs once per found node, after all of its keys have been applied,
                    // so the renderer receives the node in its final state. An entry whose update
                    // threw partway through never reaches this call, even though some of its
                    // properties were already changed.
                    m_rbRenderer.ScriptManager.SetupChangedData(node, View);
                }

            }

        }
    }
}
