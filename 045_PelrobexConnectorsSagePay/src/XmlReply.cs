using System.Xml;

namespace Pelrobex.Connectors.SagePay
{
	class XmlReply : ReplyMessage
	{
		public XmlReply(string postReply, RequestMessage request)
		{
			DeconstructPostReply(postReply);
			this.TransactionType = request.TransactionType;
		}

		public override bool IsError
		{
			// The reporting API signals success with errorcode 0000. A reply with no errorcode
			// node leaves Status unset and counts as an error.
			get { return this.Status != "0000"; }
		}

		#region Properties
		/// <summary>
		/// Holds the loaded xml document.
		/// </summary>
		public XmlDocument ReplyDocument { get; private set;}
		#endregion


		/// <summary>
		/// Takes the returned string from SagePay and breaks it down into the object properties
		/// </summary>
		/// <param name="postReply">Reply from SagePay</param>
		protected override void DeconstructPostReply(string postReply)
		{
			this.ReplyDocument = new XmlDocument();
			this.ReplyDocument.LoadXml(postReply);


			// Only direct children of vspaccess are read. Nested elements arrive as the combined
			// InnerText of their parent.
			foreach (XmlNode item in this.ReplyDocument.SelectNodes("vspaccess/*"))
			{
				switch (item.Name)
				{
					case "errorcode":
						this.Status = item.InnerText;
						break;
					case "error":
						this.StatusDetail = item.InnerText;
						break;
					default:
						this._postValues[item.Name] = item.InnerText;
						break;
				}
			}

		}
	}
}
