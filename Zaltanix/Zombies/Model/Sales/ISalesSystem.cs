/*
 * Purchases a sale by id, passing the completed server call to onSuccess or calling onError.
 */
using System;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;

namespace Zaltanix.Zombies.Model.Sales
{
    public interface ISalesSystem
    {
        void Purchase(string saleId, Action<CallPurchaseSale> onSuccess, Action onError);
    }
}
