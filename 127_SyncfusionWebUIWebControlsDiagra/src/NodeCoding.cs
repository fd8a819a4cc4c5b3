/*
 * URL-encodes text but turns the encoded spaces back into literal spaces, and decodes by splitting
 * on plus signs so that every plus survives decoding instead of becoming a space.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Diagram;
namespace Syncfusion.Web.UI.WebControls.Diagram
{
    public static class NodeCoding
    {
        public static string Encode(string stringToEncode)
        {
            string str = string.Empty;
            // Encode the string using  HttpUtility.UrlEncode
            str = HttpUtility.UrlEncode(stringToEncode);
            // Only spaces produce plus signs here, because a literal plus is already encoded; "a
            // b+c" becomes "a+b%2bc" and then "a b%2bc".
            str = str.Replace('+', ' ');
            return str;

        }
        public static string Decode(string stringToDecode)
        {
            string strWithBlank = stringToDecode;
            // Decoding each piece separately and rejoining with '+' keeps "x+y" as "x+y" rather
            // than "x y".
            string[] strArr = strWithBlank.Split('+');
            string resultStr = string.Empty;
            int count = strArr.Length;
            if (count > 1)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i < count - 1)
                    {
                        resultStr = resultStr + HttpUtility.UrlDecode(strArr[i]) + '+';
                    }
                    else
                    {
                        resultStr = resultStr + HttpUtility.UrlDecode(strArr[i]);

                    }
                }
            }
            else
            {
                resultStr = HttpUtility.UrlDecode(strArr[0]);
            }
            return resultStr;
        }
    }
}
