/*
 * Binds a fixed list of account item kinds to RecyclerView rows, each showing a localised title
 * and a value text. The adapter holds no values itself. On every bind it calls the supplied
 * function to get the AccountFragment and asks it for the item's description. On a tap it passes
 * the row's item kind back through the action. Each position is reported as its own view type, so
 * OnCreateViewHolder can read the item kind straight from viewType. The touch-helper methods only
 * ask the view to redraw and never change the list.
 */
using System;
using System.Collections.Generic;
using Android.Text;
using Android.Views;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using Android.Graphics;
using Android.App;

namespace NordeRo.GlobalBooker.Adapters
{
    public class AccountDetailsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly List<AccountItemType> _accountItems;
        /// <summary>
        /// Called on each bind rather than once, so whichever fragment is current at bind time
        /// supplies the descriptions.
        /// </summary>
        private readonly Func<AccountFragment> _callbackFunc;
        private readonly Action<AccountItemType> _callbackAction;

        public AccountDetailsListAdapter(List<AccountItemType> accountItems, Func<AccountFragment> callbackFunc, Action<AccountItemType> callbackAction)
        {
            _accountItems = accountItems;
            _callbackFunc = callbackFunc;
            _callbackAction = callbackAction;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is AccountDetailViewHolder viewHolder))
                return;

            AccountItemType accountItem = _accountItems[position];

            AccountFragment accountFragment = _callbackFunc();
            // The detail text is set before the switch, so kinds that reach the default case still
            // show their description.
            viewHolder.LblDetail.Text = accountFragment.ItemDescription(accountItem);

            switch (accountItem)
            {
                case AccountItemType.AccountNumber:
                    viewHolder.LblDetail.InputType = InputTypes.ClassText;
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.account_num);
                    break;
                case AccountItemType.AccountPin:
                    // PIN rows get the numeric password variation and a bold typeface. The other
                    // kinds set no typeface here.
                    viewHolder.LblDetail.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationPassword;
                    viewHolder.LblDetail.SetTypeface(null, TypefaceStyle.Bold);
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.pin);
                    break;
                case AccountItemType.UserNumber:
                    viewHolder.LblDetail.InputType = InputTypes.ClassNumber;
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.user_num);
                    break;
                case AccountItemType.UserPin:
                    viewHolder.LblDetail.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationPassword;
                    viewHolder.LblDetail.SetTypeface(null, TypefaceStyle.Bold);
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.user_pin);
                    break;
                case AccountItemType.CostCentre:
                    viewHolder.LblDetail.InputType = InputTypes.ClassText;
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.cost_centre);
                    break;

                // Unlisted kinds keep whatever title and input type the holder already had.
                default:
                    return;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // This works only because GetItemViewType returns the position: viewType is the row
            // index, so viewType 3 reads the fourth entry of _accountItems.
            AccountItemType accountItemType = _accountItems[viewType];
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.AccountsItemLayout, parent, false);
            AccountDetailViewHolder viewHolder = new AccountDetailViewHolder(itemView, accountItemType, OnClick);

            return viewHolder;
        }

        public override int ItemCount
        {
            get => _accountItems.Count;
        }

        /// <summary>
        /// A distinct type per position keeps holders from being shared between rows and lets
        /// OnCreateViewHolder index the list with viewType.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// The position comes from the holder. A missing callback is ignored.
        /// </summary>
        private void OnClick(int position)
        {
            AccountItemType accountItemType = _accountItems[position];
            _callbackAction?.Invoke(accountItemType);
        }

        #region ITouchHelperAdapter implementations

        /// <summary>
        /// Only refreshes the row at position, so it redraws after a swipe while the list keeps its
        /// item.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            NotifyItemChanged(position);
        }

        public void OnItemUndo(int position)
        {
            NotifyItemChanged(position);
        }

        public void UndoItems()
        {
            // Rebinds every row.
            NotifyDataSetChanged();
        }

        #endregion
    }
}
