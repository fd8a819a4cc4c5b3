/*
 * Lists the features a serial number can enable; the TypeConverter attribute routes conversion of
 * these values, such as to display text, through LicenseResourceConverter.
 */
using System.ComponentModel;

namespace Pelrobex.Utils.Lic
{
    [TypeConverter(typeof(LicenseResourceConverter))]
    public enum SerialNumberFeatures
    {
        /// <summary>
        /// Values are implicit and count up from zero in declaration order, so inserting a member
        /// shifts the number of every later one.
        /// </summary>
        Sage200UK,
        Sage300,
        Sage50UK,
        SageX3,
        SageCRM,
        PaymentGateways,
        WebAPI,
        ThreeIntegrations,
        TwoIntegrations,
        OneIntegration,
        Magento,
        Concur,
        Salesforce,
        Visualsoft,
        Shopify,
        WooCommerce,
        Avalara,
        BigCommerce,
        Acumatica,
        Amazon,
        eBay,
        Alibaba,
        Shopee,
        Walmart,
        Jet,
        EightIntegrations,
        Sage300ThirdPartyPack
    }
}
