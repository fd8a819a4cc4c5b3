// Stand-in for Sage 200's Sage.Accounting.Exceptions namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Exceptions
{
    public partial class BankNotFoundException : System.Exception
    {
        public BankNotFoundException() { }
        public BankNotFoundException(string message) : base(message) { }
        public BankNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
        public BankNotFoundException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class ConfirmPreferredSupplierException : System.Exception
    {
        public ConfirmPreferredSupplierException() { }
        public ConfirmPreferredSupplierException(string message) : base(message) { }
        public ConfirmPreferredSupplierException(string message, System.Exception innerException) : base(message, innerException) { }
        public ConfirmPreferredSupplierException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class CustomerNotFoundException : System.Exception
    {
        public CustomerNotFoundException() { }
        public CustomerNotFoundException(string message) : base(message) { }
        public CustomerNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
        public CustomerNotFoundException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex10010Exception : System.Exception
    {
        public Ex10010Exception() { }
        public Ex10010Exception(string message) : base(message) { }
        public Ex10010Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex10010Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex10275Exception : System.Exception
    {
        public Ex10275Exception() { }
        public Ex10275Exception(string message) : base(message) { }
        public Ex10275Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex10275Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex10280Exception : System.Exception
    {
        public Ex10280Exception() { }
        public Ex10280Exception(string message) : base(message) { }
        public Ex10280Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex10280Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex10752Exception : System.Exception
    {
        public Ex10752Exception() { }
        public Ex10752Exception(string message) : base(message) { }
        public Ex10752Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex10752Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20223Exception : System.Exception
    {
        public Ex20223Exception() { }
        public Ex20223Exception(string message) : base(message) { }
        public Ex20223Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20223Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20225Exception : System.Exception
    {
        public Ex20225Exception() { }
        public Ex20225Exception(string message) : base(message) { }
        public Ex20225Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20225Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20235Exception : System.Exception
    {
        public Ex20235Exception() { }
        public Ex20235Exception(string message) : base(message) { }
        public Ex20235Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20235Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20246Exception : System.Exception
    {
        public Ex20246Exception() { }
        public Ex20246Exception(string message) : base(message) { }
        public Ex20246Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20246Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20284Exception : System.Exception
    {
        public Ex20284Exception() { }
        public Ex20284Exception(string message) : base(message) { }
        public Ex20284Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20284Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20293Exception : System.Exception
    {
        public Ex20293Exception() { }
        public Ex20293Exception(string message) : base(message) { }
        public Ex20293Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20293Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20294Exception : System.Exception
    {
        public Ex20294Exception() { }
        public Ex20294Exception(string message) : base(message) { }
        public Ex20294Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20294Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20301Exception : System.Exception
    {
        public Ex20301Exception() { }
        public Ex20301Exception(string message) : base(message) { }
        public Ex20301Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20301Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20319Exception : System.Exception
    {
        public Ex20319Exception() { }
        public Ex20319Exception(string message) : base(message) { }
        public Ex20319Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20319Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20320Exception : System.Exception
    {
        public Ex20320Exception() { }
        public Ex20320Exception(string message) : base(message) { }
        public Ex20320Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20320Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20355Exception : System.Exception
    {
        public Ex20355Exception() { }
        public Ex20355Exception(string message) : base(message) { }
        public Ex20355Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20355Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20416Exception : System.Exception
    {
        public Ex20416Exception() { }
        public Ex20416Exception(string message) : base(message) { }
        public Ex20416Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20416Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20446Exception : System.Exception
    {
        public Ex20446Exception() { }
        public Ex20446Exception(string message) : base(message) { }
        public Ex20446Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20446Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20447Exception : System.Exception
    {
        public Ex20447Exception() { }
        public Ex20447Exception(string message) : base(message) { }
        public Ex20447Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20447Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20503Exception : System.Exception
    {
        public Ex20503Exception() { }
        public Ex20503Exception(string message) : base(message) { }
        public Ex20503Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20503Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20579Exception : System.Exception
    {
        public Ex20579Exception() { }
        public Ex20579Exception(string message) : base(message) { }
        public Ex20579Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20579Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20581Exception : System.Exception
    {
        public Ex20581Exception() { }
        public Ex20581Exception(string message) : base(message) { }
        public Ex20581Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20581Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20602Exception : System.Exception
    {
        public Ex20602Exception() { }
        public Ex20602Exception(string message) : base(message) { }
        public Ex20602Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20602Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20612Exception : System.Exception
    {
        public Ex20612Exception() { }
        public Ex20612Exception(string message) : base(message) { }
        public Ex20612Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20612Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20651Exception : System.Exception
    {
        public Ex20651Exception() { }
        public Ex20651Exception(string message) : base(message) { }
        public Ex20651Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20651Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20655Exception : System.Exception
    {
        public Ex20655Exception() { }
        public Ex20655Exception(string message) : base(message) { }
        public Ex20655Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20655Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20701Exception : System.Exception
    {
        public Ex20701Exception() { }
        public Ex20701Exception(string message) : base(message) { }
        public Ex20701Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20701Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20864Exception : System.Exception
    {
        public Ex20864Exception() { }
        public Ex20864Exception(string message) : base(message) { }
        public Ex20864Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20864Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20865Exception : System.Exception
    {
        public Ex20865Exception() { }
        public Ex20865Exception(string message) : base(message) { }
        public Ex20865Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20865Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex21097Exception : System.Exception
    {
        public Ex21097Exception() { }
        public Ex21097Exception(string message) : base(message) { }
        public Ex21097Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex21097Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex21098Exception : System.Exception
    {
        public Ex21098Exception() { }
        public Ex21098Exception(string message) : base(message) { }
        public Ex21098Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex21098Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex21190Exception : System.Exception
    {
        public Ex21190Exception() { }
        public Ex21190Exception(string message) : base(message) { }
        public Ex21190Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex21190Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex70128Exception : System.Exception
    {
        public Ex70128Exception() { }
        public Ex70128Exception(string message) : base(message) { }
        public Ex70128Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex70128Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex70130Exception : System.Exception
    {
        public Ex70130Exception() { }
        public Ex70130Exception(string message) : base(message) { }
        public Ex70130Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex70130Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class InsufficientFreeStockException : System.Exception
    {
        public InsufficientFreeStockException() { }
        public InsufficientFreeStockException(string message) : base(message) { }
        public InsufficientFreeStockException(string message, System.Exception innerException) : base(message, innerException) { }
        public InsufficientFreeStockException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class LineHasAllocatedStockException : System.Exception
    {
        public LineHasAllocatedStockException() { }
        public LineHasAllocatedStockException(string message) : base(message) { }
        public LineHasAllocatedStockException(string message, System.Exception innerException) : base(message, innerException) { }
        public LineHasAllocatedStockException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class LineHasBeenPartiallyDespatchedException : System.Exception
    {
        public LineHasBeenPartiallyDespatchedException() { }
        public LineHasBeenPartiallyDespatchedException(string message) : base(message) { }
        public LineHasBeenPartiallyDespatchedException(string message, System.Exception innerException) : base(message, innerException) { }
        public LineHasBeenPartiallyDespatchedException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class NoBaseOrStockUnitException : System.Exception
    {
        public NoBaseOrStockUnitException() { }
        public NoBaseOrStockUnitException(string message) : base(message) { }
        public NoBaseOrStockUnitException(string message, System.Exception innerException) : base(message, innerException) { }
        public NoBaseOrStockUnitException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class OrderHasBeenAllocatedException : System.Exception
    {
        public OrderHasBeenAllocatedException() { }
        public OrderHasBeenAllocatedException(string message) : base(message) { }
        public OrderHasBeenAllocatedException(string message, System.Exception innerException) : base(message, innerException) { }
        public OrderHasBeenAllocatedException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class PriceAndDiscountHaveManualValuesException : System.Exception
    {
        public PriceAndDiscountHaveManualValuesException() { }
        public PriceAndDiscountHaveManualValuesException(string message) : base(message) { }
        public PriceAndDiscountHaveManualValuesException(string message, System.Exception innerException) : base(message, innerException) { }
        public PriceAndDiscountHaveManualValuesException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class PriceStructureHasNoLinkedCustomersException : System.Exception
    {
        public PriceStructureHasNoLinkedCustomersException() { }
        public PriceStructureHasNoLinkedCustomersException(string message) : base(message) { }
        public PriceStructureHasNoLinkedCustomersException(string message, System.Exception innerException) : base(message, innerException) { }
        public PriceStructureHasNoLinkedCustomersException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class PriceStructureStockItemFreeOfChargeException : System.Exception
    {
        public PriceStructureStockItemFreeOfChargeException() { }
        public PriceStructureStockItemFreeOfChargeException(string message) : base(message) { }
        public PriceStructureStockItemFreeOfChargeException(string message, System.Exception innerException) : base(message, innerException) { }
        public PriceStructureStockItemFreeOfChargeException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class ProductGroupChangedException : System.Exception
    {
        public ProductGroupChangedException() { }
        public ProductGroupChangedException(string message) : base(message) { }
        public ProductGroupChangedException(string message, System.Exception innerException) : base(message, innerException) { }
        public ProductGroupChangedException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class SageAccountingException : System.Exception
    {
        public SageAccountingException() { }
        public SageAccountingException(string message) : base(message) { }
        public SageAccountingException(string message, System.Exception innerException) : base(message, innerException) { }
        public SageAccountingException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class SageUOMConverterException : System.Exception
    {
        public SageUOMConverterException() { }
        public SageUOMConverterException(string message) : base(message) { }
        public SageUOMConverterException(string message, System.Exception innerException) : base(message, innerException) { }
        public SageUOMConverterException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class StockItemHasNoLocationException : System.Exception
    {
        public StockItemHasNoLocationException() { }
        public StockItemHasNoLocationException(string message) : base(message) { }
        public StockItemHasNoLocationException(string message, System.Exception innerException) : base(message, innerException) { }
        public StockItemHasNoLocationException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class StockItemHoldingBelowMinimumLevelException : System.Exception
    {
        public StockItemHoldingBelowMinimumLevelException() { }
        public StockItemHoldingBelowMinimumLevelException(string message) : base(message) { }
        public StockItemHoldingBelowMinimumLevelException(string message, System.Exception innerException) : base(message, innerException) { }
        public StockItemHoldingBelowMinimumLevelException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class StockItemHoldingBelowReorderLevelException : System.Exception
    {
        public StockItemHoldingBelowReorderLevelException() { }
        public StockItemHoldingBelowReorderLevelException(string message) : base(message) { }
        public StockItemHoldingBelowReorderLevelException(string message, System.Exception innerException) : base(message, innerException) { }
        public StockItemHoldingBelowReorderLevelException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class StockItemHoldingExceedsMaximumException : System.Exception
    {
        public StockItemHoldingExceedsMaximumException() { }
        public StockItemHoldingExceedsMaximumException(string message) : base(message) { }
        public StockItemHoldingExceedsMaximumException(string message, System.Exception innerException) : base(message, innerException) { }
        public StockItemHoldingExceedsMaximumException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class StockLevelBelowZeroException : System.Exception
    {
        public StockLevelBelowZeroException() { }
        public StockLevelBelowZeroException(string message) : base(message) { }
        public StockLevelBelowZeroException(string message, System.Exception innerException) : base(message, innerException) { }
        public StockLevelBelowZeroException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class SupplierNotFoundException : System.Exception
    {
        public SupplierNotFoundException() { }
        public SupplierNotFoundException(string message) : base(message) { }
        public SupplierNotFoundException(string message, System.Exception innerException) : base(message, innerException) { }
        public SupplierNotFoundException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex10555Exception : System.Exception
    {
        public Ex10555Exception() { }
        public Ex10555Exception(string message) : base(message) { }
        public Ex10555Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex10555Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class CustomerAlreadyBelongsToPriceGroupException : System.Exception
    {
        public CustomerAlreadyBelongsToPriceGroupException() { }
        public CustomerAlreadyBelongsToPriceGroupException(string message) : base(message) { }
        public CustomerAlreadyBelongsToPriceGroupException(string message, System.Exception innerException) : base(message, innerException) { }
        public CustomerAlreadyBelongsToPriceGroupException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20233Exception : System.Exception
    {
        public Ex20233Exception() { }
        public Ex20233Exception(string message) : base(message) { }
        public Ex20233Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20233Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20869Exception : System.Exception
    {
        public Ex20869Exception() { }
        public Ex20869Exception(string message) : base(message) { }
        public Ex20869Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20869Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class IdenticalCreditDebitCodesException : System.Exception
    {
        public IdenticalCreditDebitCodesException() { }
        public IdenticalCreditDebitCodesException(string message) : base(message) { }
        public IdenticalCreditDebitCodesException(string message, System.Exception innerException) : base(message, innerException) { }
        public IdenticalCreditDebitCodesException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }
}
