// Stand-in for the SagePay payment gateway (its server protocol: form posts answered with Key=Value lines), run on
// this machine for the SagePay connector (045), whose SagePay.config endpoints point here. It keeps every
// transaction it accepts in a file and decides each answer from the request: a card number that fails the Luhn
// check is declined, a release, abort, refund or repeat must name a transaction it holds by VPSTxId, VendorTxCode
// and SecurityKey, and a release may not exceed the deferred amount.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

namespace SagePayGateway
{
	public sealed class StoredTransaction
	{
		public string VPSTxId { get; set; }
		public string VendorTxCode { get; set; }
		public string SecurityKey { get; set; }
		public string TxAuthNo { get; set; }
		public string TxType { get; set; }
		public decimal Amount { get; set; }
		public string State { get; set; }
		public string RelatedVPSTxId { get; set; }
	}

	public sealed class Gateway
	{
		private const string Protocol = "2.23";
		private readonly string _storeFile;
		private readonly List<StoredTransaction> _transactions;

		public Gateway(string storeFile)
		{
			_storeFile = storeFile;
			_transactions = File.Exists(storeFile)
				? JsonSerializer.Deserialize<List<StoredTransaction>>(File.ReadAllText(storeFile))
				: new List<StoredTransaction>();
		}

		public IReadOnlyList<StoredTransaction> Transactions => _transactions;

		/// <summary>Answers one form-encoded request with the gateway's Key=Value reply lines.</summary>
		public string Handle(string postBody)
		{
			var form = HttpUtility.ParseQueryString(postBody, Encoding.GetEncoding("ISO-8859-1"));
			var reply = new Dictionary<string, string> { ["VPSProtocol"] = Protocol };
			lock (_transactions)
			{
				// The Vendor field is never read, so any vendor name is accepted, whereas SagePay
				// checks the vendor against a registered account.
				Decide(form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]), reply);
				File.WriteAllText(_storeFile, JsonSerializer.Serialize(_transactions));
			}
			return string.Join("\r\n", reply.Select(p => p.Key + "=" + p.Value)) + "\r\n";
		}

		private void Decide(Dictionary<string, string> form, Dictionary<string, string> reply)
		{
			string txType = Value(form, "TxType");
			switch (txType)
			{
				case "PAYMENT":
				case "DEFERRED":
				case "AUTHENTICATE":
				case "TOKEN":
					if (!Luhn(Value(form, "CardNumber")))
					{
						Answer(reply, "NOTAUTHED", "The card number was declined.");
						return;
					}
					Accept(form, reply, txType, txType == "PAYMENT" ? "paid" : txType == "TOKEN" ? "token" : "deferred", null);
					if (txType == "TOKEN")
						reply["Token"] = reply["VPSTxId"];
					return;
				case "RELEASE":
				case "ABORT":
				{
					StoredTransaction original = Find(Value(form, "VPSTxId"), Value(form, "VendorTxCode"), Value(form, "SecurityKey"));
					if (original == null || original.State != "deferred")
					{
						Answer(reply, "INVALID", "No deferred transaction matches VPSTxId, VendorTxCode and SecurityKey.");
						return;
					}
					if (txType == "RELEASE")
					{
						decimal release = Amount(Value(form, "ReleaseAmount"), original.Amount);
						if (release <= 0 || release > original.Amount)
						{
							Answer(reply, "INVALID", "The ReleaseAmount is more than the deferred amount.");
							return;
						}
						original.Amount = release;
					}
					original.State = txType == "RELEASE" ? "released" : "aborted";
					Answer(reply, "OK", txType + " done.");
					return;
				}
				case "REFUND":
				case "REPEAT":
				case "AUTHORISE":
				{
					StoredTransaction original = Find(Value(form, "RelatedVPSTxId"), Value(form, "RelatedVendorTxCode"), Value(form, "RelatedSecurityKey"));
					if (original == null || original.State == "aborted")
					{
						Answer(reply, "INVALID", "No transaction matches RelatedVPSTxId, RelatedVendorTxCode and RelatedSecurityKey.");
						return;
					}
					// Each refund is compared with the original amount on its own, so several
					// refunds can together exceed it, whereas SagePay refuses a refund beyond what
					// is left to refund.
					if (txType == "REFUND" && Amount(Value(form, "Amount"), 0) > original.Amount)
					{
						Answer(reply, "INVALID", "The refund is more than the original amount.");
						return;
					}
					Accept(form, reply, txType, txType == "REFUND" ? "refunded" : "paid", original.VPSTxId);
					return;
				}
				default:
					Answer(reply, "MALFORMED", "TxType " + txType + " is not handled.");
					return;
			}
		}

		private void Accept(Dictionary<string, string> form, Dictionary<string, string> reply, string txType, string state, string related)
		{
			var stored = new StoredTransaction
			{
				VPSTxId = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}",
				VendorTxCode = Value(form, "VendorTxCode"),
				SecurityKey = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant(),
				TxAuthNo = (_transactions.Count + 1).ToString(),
				TxType = txType,
				Amount = Amount(Value(form, "Amount"), 0),
				State = state,
				RelatedVPSTxId = related
			};
			_transactions.Add(stored);
			Answer(reply, "OK", txType + " accepted.");
			reply["VPSTxId"] = stored.VPSTxId;
			reply["SecurityKey"] = stored.SecurityKey;
			reply["TxAuthNo"] = stored.TxAuthNo;
		}

		private StoredTransaction Find(string vpsTxId, string vendorTxCode, string securityKey)
		{
			return _transactions.FirstOrDefault(t => t.VPSTxId == vpsTxId && t.VendorTxCode == vendorTxCode && t.SecurityKey == securityKey);
		}

		private static void Answer(Dictionary<string, string> reply, string status, string detail)
		{
			reply["Status"] = status;
			reply["StatusDetail"] = detail;
		}

		private static string Value(Dictionary<string, string> form, string key)
		{
			return form.TryGetValue(key, out string value) ? value : string.Empty;
		}

		private static decimal Amount(string text, decimal missing)
		{
			return decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal value) ? value : missing;
		}

		private static bool Luhn(string cardNumber)
		{
			string digits = new string((cardNumber ?? string.Empty).Where(char.IsDigit).ToArray());
			if (digits.Length < 12)
				return false;
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
			{
				int d = digits[digits.Length - 1 - i] - '0';
				if (i % 2 == 1 && (d *= 2) > 9)
					d -= 9;
				sum += d;
			}
			return sum % 10 == 0;
		}
	}

	public static class Program
	{
		/// <summary>Usage: SagePayGateway [prefix] [store file]; the prefix defaults to http://localhost:8089/.</summary>
		public static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://localhost:8089/";
			var gateway = new Gateway(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "sagepay-gateway.json"));
			using var listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("SagePay gateway stand-in listening on " + prefix);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				byte[] answer = Encoding.ASCII.GetBytes(gateway.Handle(body));
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}
	}
}
