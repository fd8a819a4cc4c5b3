/*
 * Wraps one Options string, marked for both runtime and data-contract serialization, with no logic
 * of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Model.UserOptions
{
    /// <summary>
    /// DTO for User Options
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserOptionsDto
    {
        [DataMember]
        public string Options { get; set; }

        public UserOptionsDto()
        {
        }
    }
}
