// Stand-in for the LegacyBar action-bar library (Xamarin component LegacyBar.Library): bar, actions, base activities, TabsAdapter.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using LegacyBar.Library.BarActions;

namespace LegacyBar.Library.Bar
{
    /// <summary>
    /// The bar: home logo or home button, title, and one button per action (tapping it runs PerformAction).
    /// Its children carry the library's ids (Resource.Id.actionbar_*).
    /// </summary>
    public sealed class LegacyBar : RelativeLayout
    {
        private readonly ImageView _logoView;
        private readonly ImageView _homeBtn;
        private readonly TextView _titleView;
        private readonly LinearLayout _actionsView;
        private readonly List<LegacyBarAction> _actions = new List<LegacyBarAction>();

        /// <summary>
        /// The bar's views are built in code rather than inflated from the library's actionbar
        /// layout, and no styled attributes are read, unlike LegacyBar, which inflates that layout
        /// and reads them.
        /// </summary>
        public LegacyBar(Context context) : base(context)
        {
            _logoView = new ImageView(context) { Id = Resource.Id.actionbar_home_logo, Visibility = ViewStates.Gone };
            _homeBtn = new ImageView(context) { Id = Resource.Id.actionbar_home_btn, Visibility = ViewStates.Gone };
            _homeBtn.Click += (s, e) => ((LegacyBarAction)_homeBtn.Tag).PerformAction(_homeBtn);
            _titleView = new TextView(context) { Id = Resource.Id.actionbar_title };
            _actionsView = new LinearLayout(context) { Id = Resource.Id.actionbar_actions };
            AddView(_logoView);
            AddView(_homeBtn);
            AddView(_titleView);
            AddView(_actionsView);
        }

        public string Title
        {
            set { _titleView.Text = value; }
        }

        public int ActionCount
        {
            get { return _actionsView.ChildCount; }
        }

        public void SetHomeLogo(int resId)
        {
            _logoView.SetImageResource(resId);
            _logoView.Visibility = ViewStates.Visible;
            _homeBtn.Visibility = ViewStates.Gone;
        }

        public void SetHomeAction(LegacyBarAction legacyBarAction)
        {
            _homeBtn.Tag = legacyBarAction;
            _homeBtn.SetImageResource(legacyBarAction.GetDrawable());
            _homeBtn.Visibility = ViewStates.Visible;
            _logoView.Visibility = ViewStates.Gone;
        }

        public void AddAction(LegacyBarAction legacyBarAction)
        {
            AddAction(legacyBarAction, _actions.Count);
        }

        /// <summary>
        /// Every action gets its own button in this stub and none goes into an overflow menu,
        /// whereas LegacyBar can move actions that do not fit into its overflow spinner.
        /// </summary>
        public void AddAction(LegacyBarAction legacyBarAction, int index)
        {
            _actions.Insert(index, legacyBarAction);
            _actionsView.RemoveAllViews();
            foreach (var action in _actions)
                _actionsView.AddView(CriaItem(action));
        }

        public void RemoveAllActions()
        {
            _actions.Clear();
            _actionsView.RemoveAllViews();
        }

        private View CriaItem(LegacyBarAction action)
        {
            var item = new ImageView(Context) { Id = Resource.Id.actionbar_item, Tag = action };
            item.SetImageResource(action.GetDrawable());
            item.Click += (s, e) => action.PerformAction(item);
            return item;
        }
    }
}

namespace LegacyBar.Library.BarActions
{
    /// <summary>An action of the bar: an icon and what tapping it does.</summary>
    public abstract class LegacyBarAction : Java.Lang.Object
    {
        public int Drawable { get; set; }
        public Context Context { get; set; }

        public abstract int GetDrawable();

        public abstract void PerformAction(View view);
    }

    /// <summary>The home action of LegacyBarActivity.AddHomeAction: runs a delegate.</summary>
    internal class ActionLegacyBarAction : LegacyBarAction
    {
        private readonly Action _action;

        public ActionLegacyBarAction(Context context, Action action, int drawable)
        {
            Context = context;
            _action = action;
            Drawable = drawable;
        }

        public override int GetDrawable()
        {
            return Drawable;
        }

        public override void PerformAction(View view)
        {
            _action();
        }
    }
}

namespace LegacyBar.Library.BarBase
{
    public class LegacyBarActivity : Activity
    {
        public Bar.LegacyBar LegacyBar { get; set; }

        /// <summary>
        /// isHomeAsUpEnabled is ignored in this stub, so no back indicator appears, while LegacyBar
        /// uses it to show one beside the home button.
        /// </summary>
        public void AddHomeAction(Action action, int resId, bool isHomeAsUpEnabled = true)
        {
            LegacyBar.SetHomeAction(new ActionLegacyBarAction(this, action, resId));
        }
    }

    public class LegacyBarFragmentActivity : FragmentActivity
    {
        public Bar.LegacyBar LegacyBar { get; set; }

        public void AddHomeAction(Action action, int resId, bool isHomeAsUpEnabled = true)
        {
            LegacyBar.SetHomeAction(new ActionLegacyBarAction(this, action, resId));
        }
    }
}

namespace LegacyBar.Library.Adapters
{
    /// <summary>
    /// Ties a TabHost to a ViewPager: one page per tab, its fragment created from the tab's class;
    /// choosing a tab shows its page and showing a page selects its tab.
    /// </summary>
    public class TabsAdapter : FragmentPagerAdapter, TabHost.IOnTabChangeListener, ViewPager.IOnPageChangeListener
    {
        private readonly TabHost _tabHost;
        private readonly ViewPager _viewPager;
        private readonly List<Java.Lang.Class> _tabs = new List<Java.Lang.Class>();

        public TabsAdapter(FragmentActivity activity, TabHost tabHost, ViewPager pager) : base(activity.SupportFragmentManager)
        {
            _tabHost = tabHost;
            _viewPager = pager;
            _tabHost.SetOnTabChangedListener(this);
            _viewPager.Adapter = this;
            _viewPager.SetOnPageChangeListener(this);
        }

        /// <summary>
        /// args is ignored here, so GetItem creates each fragment with no arguments, unlike the
        /// adapter this imitates, which hands them to the new fragment.
        /// </summary>
        public void AddTab(TabHost.TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
        {
            _tabs.Add(clss);
            _tabHost.AddTab(tabSpec);
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return _tabs.Count; }
        }

        public override Fragment GetItem(int position)
        {
            return (Fragment)Activator.CreateInstance(_tabs[position].Type);
        }

        public void OnTabChanged(string tabId)
        {
            _viewPager.CurrentItem = _tabHost.CurrentTab;
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            _tabHost.CurrentTab = position;
        }

        public void OnPageScrollStateChanged(int state)
        {
        }
    }
}

namespace LegacyBar.Library.Utils
{
    /// <summary>Nothing of this namespace is used; it only has to exist for the code's using directives.</summary>
    internal static class NamespaceMarker
    {
    }
}
