// The native structs of the menu and of an order, with the destructors that DeleteCat, DeleteItem
// and DeleteCustomerInfo call.

internal unsafe struct Cat
{
    internal int Type;
    internal int Number;
    internal sbyte* FirstLanguage;
    internal sbyte* SecondLanguage;
    internal Item* ItemsFirst;
    internal Cat* Next;
}

internal unsafe struct Item
{
    internal int Number;
    internal double Prix;
    internal sbyte* FirstLanguage;
    internal sbyte* SecondLanguage;
    internal Item* Next;
}

internal unsafe struct CustomerInfo
{
    internal CustomerInfo* Next;
}

internal unsafe struct OrderItem
{
    internal Item* It;
    internal int Quantity;
    internal double Tprice;
    internal OrderItem* Next;
}

internal unsafe struct OrderTotal
{
    internal int Number;
    internal int ItemsCount;
    internal double Amount;
    internal double NetAmount;
    internal double Tax;
    internal double Total;
    internal double Shipping;
    internal double Discount;
    internal CustomerInfo* Customer;
    internal Payment* Payment;
    internal OrderItem* Items;
    internal OrderTotal* Next;
    internal OrderTotal* Up;
}

internal struct Payment
{
}

internal unsafe partial class Module1
{
    /// <summary>
    /// Deleting a category frees the rest of the chain and the category's own item chain, so a
    /// node is detached before it is deleted on its own.
    /// </summary>
    internal static void DestroyCat(Cat* a)
    {
        Cat* next = a->Next;
        if (next != null)
        {
            DeleteCat(next, 1u);
        }
        Item* items = a->ItemsFirst;
        if (items != null)
        {
            DeleteItem(items, 1u);
        }
        delete(a->FirstLanguage);
        delete(a->SecondLanguage);
    }
    internal static void DestroyItem(Item* a)
    {
        Item* next = a->Next;
        if (next != null)
        {
            DeleteItem(next, 1u);
        }
        delete(a->FirstLanguage);
        delete(a->SecondLanguage);
    }
    internal static void DestroyCustomerInfo(CustomerInfo* a)
    {
        CustomerInfo* next = a->Next;
        if (next != null)
        {
            DeleteCustomerInfo(next, 1u);
        }
    }
}
