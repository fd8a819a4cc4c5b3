// Namespaces that files of this part import and that hold none of the types they use in this build:
// declared empty here so the directives resolve. Nothing is defined in them.
namespace Pelrobex.InternalServices.EntityPersistence.CompositionRoot { }
