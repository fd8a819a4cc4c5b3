/*
 * Compile-time API path strings: the five without a leading slash are relative segments, while the
 * four starting with a slash resolve from the host root when combined as URIs.
 */
namespace Pelrobex.IManWebUI.Blazor.Model;

public class ApiConstants
{
    public const string INTEGRATION_BASE_PATH = "integration";
    public const string ENTITY_PERSISTENCE_BASE_PATH = "entityPersistence";
    public const string USER_MANAGEMENT_BASE_PATH = "manage/users";
    public const string ROLES_MANAGEMENT_BASE_PATH = "manage/roles";
    public const string HTTP_LISTENER_PARTNER_BASE_PATH = "manage/HttpListenerPartner";
    public const string ENTITY_CHECK_URI = "/entitycheck/ConnectionTester";
    public const string AUTH_BFF_URI = "/oauthBff/OAuthMediator";
    public const string AUDIT_LOG_BASE_PATH = "/auditLog";
    public const string CHAT_API_URI = "/chat-api/Chat";
}
