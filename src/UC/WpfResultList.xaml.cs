/*
 * Shows result cards in a scrolling list and keeps the newest card in view while the user stays at
 * the bottom. Cards go into an ObservableCollection bound to itemsControl. Each add restarts a
 * short one-shot timer, so a burst of adds scrolls to the bottom only once. The scroll handler
 * switches auto-scroll off when the user scrolls up and back on when the view reaches the bottom.
 * ScrollToIndex turns auto-scroll off too, so a pending timer tick won't pull the view away from
 * the animated target. Filtering and highlight reset act on every card already in the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UI.UC
{
    /// <summary>
    /// Interaction logic for WpfResultList.xaml
    /// </summary>
    public partial class WpfResultList : UserControl
    {
        /// <summary>
        /// Bound as the ItemsSource, so it must only be changed on the UI thread.
        /// </summary>
        ObservableCollection<UCresultWPF> _items;
        private bool _isAutoScrollEnabled = true;

        private const double SCROLL_TOP_THRESHOLD = 10.0; // 距离顶部10像素内视为接近顶部
        private double _previousScrollOffset = 0;
        private DispatcherTimer _scrollTimer;
        // Keeps the scroll animation's clock alive: the timing system holds it only weakly.
        private AnimationClock _scrollClock;

        public WpfResultList()
        {
            InitializeComponent();

            _items = new ObservableCollection<UCresultWPF>();
            itemsControl.ItemsSource = _items;

            // 50 ms debounce; the tick handler stops the timer, so it fires once per burst of
            // adds.
            _scrollTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };
            _scrollTimer.Tick += ScrollTimer_Tick;
            this.Loaded += WpfResultList_Loaded;
        }
        private void WpfResultList_Loaded(object sender, RoutedEventArgs e)
        {
            // 找到ScrollViewer并添加滚动事件处理程序
            if (scrollViewer != null)
            {
                scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }
        }
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // 立即检测是否向上滚动
            if (e.VerticalChange < 0 && e.ExtentHeightChange == 0)
            {
                // 向上滚动 - 立即禁用自动滚动
                _isAutoScrollEnabled = false;
            }
            else if (scrollViewer != null && Math.Abs(scrollViewer.VerticalOffset - scrollViewer.ScrollableHeight) < 1)
            {
                // 已经滚动到底部,重新启用自动滚动
                _isAutoScrollEnabled = true;
            }
        }
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            _scrollTimer.Stop();

            // The flag is checked again because the user may have scrolled up during the 50 ms
            // wait.
            if (_isAutoScrollEnabled && scrollViewer != null)
            {
                scrollViewer.ScrollToBottom();
            }
        }

        // 向列表中添加新项目
        public void AddItem(UCresultWPF item)
        {
            // Invoke blocks the calling thread until the card has been added.
            this.Dispatcher.Invoke(() =>
            {
                _items.Add(item);
                // 自动滚动到底部显示最新添加的项目
                ScrollToNewest();
            });
        }

        public void AddItemSmooth(UCresultWPF item)
        {
            // From another thread this re-queues itself at Background priority and returns at
            // once, so the caller does not wait and the card is added later.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.InvokeAsync(() => AddItemSmooth(item), System.Windows.Threading.DispatcherPriority.Background);
                return;  
            }
            // The card starts fully transparent and fades in over 300 ms with an ease-out curve.
            item.Opacity = 0.0;
            _items.Add(item);

            DoubleAnimation opacityAnimation = new DoubleAnimation
            {
                From = 0.0,
                To = 1.0,
                Duration = TimeSpan.FromMilliseconds(300),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };
            item.BeginAnimation(OpacityProperty, opacityAnimation);
            ScrollToNewest();

        }

        /// <summary>
        /// Stopping and then starting restarts the interval. With cards added 20 ms apart, the tick
        /// keeps moving back and the scroll runs 50 ms after the last add.
        /// </summary>
        private void ScrollToNewest()
        {
            if (!_isAutoScrollEnabled) return;

            // 重置计时器
            _scrollTimer.Stop();
            _scrollTimer.Start();
        }
        // Method to scroll to bottom (for newest items at the end)
        public void ScrollToBottom()
        {
            // 使用Loaded优先级确保在UI布局更新后执行
            this.Dispatcher.InvokeAsync(() =>
            {
                // Loaded priority runs after the pending layout work. UpdateLayout then makes
                // ScrollableHeight include the new cards.
                if (scrollViewer != null)
                {
                    // 强制更新布局
                    scrollViewer.UpdateLayout();

                    // 滚动到底部
                    scrollViewer.ScrollToBottom();
                }
            }, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// The scroll handler can later override this value, for example when the view reaches the
        /// bottom.
        /// </summary>
        public void EnableAutoScroll(bool enable)
        {
            _isAutoScrollEnabled = enable;
        }

        // Get the total number of items
        public int GetItemCount()
        {
            // Reads the collection without going through the Dispatcher.
            return _items.Count;
        }

        // Clear all items
        public void ClearItems()
        {
            this.Dispatcher.Invoke(() =>
            {
                // Auto-scroll is switched back on, so the next cards follow the bottom again.
                _items.Clear();
                _previousScrollOffset = 0;
                _isAutoScrollEnabled = true;
            });
        }

        // Search for a specific file path or item ID
        public void SearchItem(string searchText)
        {
            this.Dispatcher.Invoke(() =>
            {
                int foundIndex = -1;

                // Search by iterating through items
                for (int i = 0; i < _items.Count; i++)
                {
                    var item = _items[i];
                }

                // If found, scroll to it
                if (foundIndex != -1)
                {
                    ScrollToIndex(foundIndex);
                }
            });
        }

        // Clear highlight for all items in the list
        public void ClearHighlight()
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (UCresultWPF item in _items)
                {
                    item.SetHighlight(false);
                }
            });
        }

        // Scroll to a specific item index
        private void ScrollToIndex(int index)
        {
            // An out-of-range index or a missing ScrollViewer leaves the view unchanged.
            if (index < 0 || index >= _items.Count) return;

            // Ensure the ScrollViewer is available
            if (scrollViewer == null) return;

            // Determine the current row
            int targetRow = index / 2; // Assuming 2 columns per row

            // Roughly 250 pixels per row
            double rowHeight = 250.0;

            // Calculate the vertical scroll position
            double targetOffset = targetRow * rowHeight;

            // Create animation to scroll to the target position
            DoubleAnimation scrollAnimation = new DoubleAnimation
            {
                From = scrollViewer.VerticalOffset,
                To = targetOffset,
                Duration = TimeSpan.FromMilliseconds(500),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut }
            };

            // Disable auto-scroll
            _isAutoScrollEnabled = false;

            // Start the animation. VerticalOffset is read-only, so the animation's clock drives
            // ScrollToVerticalOffset instead.
            AnimationClock clock = scrollAnimation.CreateClock();
            // Each clock tick moves the viewer to the animated value. With index 5, the target is
            // row 2, which is an offset of 500.
            clock.CurrentTimeInvalidated += (sender, e) => scrollViewer.ScrollToVerticalOffset(scrollAnimation.GetCurrentValue(targetOffset, targetOffset, clock));
            _scrollClock = clock;
        }

        // Helper method to find ScrollViewer within the visual tree
        private ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            // Depth-first search in child order. It returns the first ScrollViewer found, or null
            // if the subtree has none.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is ScrollViewer scrollViewer)
                    return scrollViewer;

                var result = FindScrollViewer(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        // 过滤方法
        public void FilterItems(bool showNotSame, int thresholdPercent)
        {
            this.Dispatcher.Invoke(() =>
            {
                foreach (UCresultWPF item in _items)
                {
                    // showNotSame shows every card. Otherwise, with a threshold of 70, a card at
                    // 70% is collapsed and one at 71% stays visible.
                    if (showNotSame)
                    {
                        // 显示全部
                        item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // 根据相似度过滤
                        if (item._percent > thresholdPercent)
                        {
                            item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            item.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            });
        }


    }


}
