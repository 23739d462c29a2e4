/*
 * Runs a sale purchase in two stages. First the native store buys the sale's in-app sku. After a
 * successful purchase, a CallPurchaseSale carries the sale id and the store receipt to the server.
 * Only when the server replies successfully are the sale's resource rewards added to the user, and
 * then onSuccess gets the call. A failed store result or a server error calls onError instead, and
 * no rewards are added.
 */
using System;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.inapp;
using Zenject;

namespace Zaltanix.Zombies.Model.Sales
{
    public class SalesSystem : ISalesSystem, IInAppSystem
    {
        [Inject] private IWarehouse<ISale> _sales;
        [Inject] private INativeInAppSystem _nativeInAppSystem;
        [Inject] private CallFactory _callFactory;
        [Inject] private UserController _userController;

        public void Purchase(string saleId, Action<CallPurchaseSale> onSuccess, Action onError)
        {
            var sale = (Sale)_sales.Find(saleId);
            var store = (NativeInAppSystem)_nativeInAppSystem;
            store.Purchase(sale.InApp.sku, result =>
            {
                if (result != PURCHASE_RESULT.SUCCESS)
                {
                    onError();
                    return;
                }

                var call = _callFactory.Create<CallPurchaseSale>();
                call.saleId = saleId;
                call.receipt = store.receipt;
                call.Call(reply =>
                {
                    for (int i = 0; i < sale.ResourceRewardCount; i++)
                        _userController.AddResourceAmount(sale.GetResourceName(i), sale.GetResourceAmount(i));
                    onSuccess(call);
                }, reply => onError());
            });
        }
    }
}
