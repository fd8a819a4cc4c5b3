// A namespace that CybersourceWrapper names in a using directive but that holds no type this part uses.
namespace Pelrobex.Collections { }
