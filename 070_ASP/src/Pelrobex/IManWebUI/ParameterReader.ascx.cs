namespace Pelrobex.IManWebUI
{
    public partial class ParameterReader
    {
    }
}
