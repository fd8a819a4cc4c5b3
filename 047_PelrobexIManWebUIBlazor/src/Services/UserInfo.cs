using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.IManWebUI.Blazor.Services
{
    /// <summary>
    /// The signed-in user as the proxy's "api/User" answers it: claims of one type grouped, their values in a list
    /// </summary>
    public class UserInfo
    {
        public bool IsAuthenticated { get; set; }
        public string NameClaimType { get; set; }
        public string RoleClaimType { get; set; }
        public List<ClaimValue> Claims { get; set; } = new();
    }

    public class ClaimValue
    {
        public string Type { get; set; }
        public List<string> Value { get; set; } = new();
    }

    /// <summary>
    /// Reads the user whatever the casing of its property names (the proxy answers in camel case)
    /// </summary>
    public class UserInfoJsonConverter : JsonConverter<UserInfo>
    {
        private static readonly JsonSerializerOptions _caseInsensitive = new() { PropertyNameCaseInsensitive = true };

        public override UserInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using var document = JsonDocument.ParseValue(ref reader);
            var user = new UserInfo();
            foreach (var property in document.RootElement.EnumerateObject())
            {
                switch (property.Name.ToLowerInvariant())
                {
                    case "isauthenticated": user.IsAuthenticated = property.Value.GetBoolean(); break;
                    case "nameclaimtype": user.NameClaimType = property.Value.GetString(); break;
                    case "roleclaimtype": user.RoleClaimType = property.Value.GetString(); break;
                    case "claims": user.Claims = property.Value.Deserialize<List<ClaimValue>>(_caseInsensitive); break;
                }
            }
            return user;
        }

        public override void Write(Utf8JsonWriter writer, UserInfo value, JsonSerializerOptions options)
            => JsonSerializer.Serialize(writer, value, _caseInsensitive);
    }
}
