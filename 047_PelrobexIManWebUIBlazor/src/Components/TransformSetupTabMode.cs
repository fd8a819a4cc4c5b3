/*
 * Three modes for how the transform setup tabs are presented.
 */
namespace Pelrobex.IManWebUI.Blazor.Components;

public enum TransformSetupTabMode
{
    Task,
    Transform,
    TaskWithTab
}
