/*
 * Keeps a vertical list virtualized. Only indexes whose world rectangle overlaps the visible
 * widget are bound to an item, and items that scroll out are unset and pooled for reuse. Setup
 * must run first: it caches geometry from the item template and the visible widget, and it sizes
 * the content through UpdateWidgetRect. Update is meant to run each frame and does work only when
 * the template's world y changes. Refresh rebinds items already in use, RefreshRequest defers a
 * Refresh to the next Update, and Release hands every item back through ReleaseScrollItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollControll<ScrollItem>
{
    //===========================================================================
    #region ˫ǈ`

    public interface IScrollData
    {
        /// <summary>
        /// The template's transform serves two roles: its world position is the scroll position,
        /// and its local position is where index 0 sits.
        /// </summary>
        GameObject scrollItemBase
        {
            get;
        }

        UIWidget scrollVisibleWidget
        {
            get;
        }

        int scrollItemCount
        {
            get;
        }

        /// <summary>
        /// This is the local distance between consecutive indexes, used both for item positions and
        /// for the content height.
        /// </summary>
        float scrollCellHeight
        {
            get;
        }

        /// <summary>
        /// RCèëįËŦī
        /// </summary>
        ScrollItem CreateScrollItem();

        /// <summary>
        /// įģĮėâ
        /// </summary>
        void SetupScrollItem(ScrollItem board, int index, Vector3 pos);

        /// <summary>
        /// đĢÏâ
        /// </summary>
        void UnsetScrollItem(ScrollItem board);

        /// <summary>
        /// ãĐsî
        /// </summary>
        void RefreshScrollItem(ScrollItem board, int index, Vector3 pos);

        /// <summary>
        /// Lë
        /// </summary>
        void ReleaseScrollItem(ScrollItem board);

        /// <summary>
        /// åTĄbæįĩąôwũbŪsî
        /// </summary>
        void UpdateWidgetRect(Rect widgetRect);
    }

    #endregion

    //===========================================================================
    #region Ü

    private class ScrollItemData
    {
        //....ĘBčâîvû
        public Vector3 pos;
        /// <summary>
        /// The local position is computed once at bind time, and Refresh passes it back unchanged.
        /// </summary>
        public ScrollItem item;

        public ScrollItemData(Vector3 pos, ScrollItem item)
        {
            this.pos = pos;
            this.item = item;
        }
    }

    /// <summary>
    /// This stays null until Setup, and Update returns early while it is null.
    /// </summary>
    IScrollData scrollData_;

    //....ĮĮtuĶūe
    Rect activeRect_;

    //....Í[įt^yŪsč[į
    float worldOfs_;

    /// <summary>
    /// These are the template's world bounds made relative to its own position, so adding its
    /// current position gives the bounds of index 0.
    /// </summary>
    Rect widgetWorldRect_;

    Vector2 startPos_;

    float offset_;

    /// <summary>
    /// MaxValue acts as a sentinel so that the first Update never matches and always evaluates
    /// visibility.
    /// </summary>
    float oldScrollPos_ = float.MaxValue;

    //....RĪđŅꗤđrÉīëÜ·
    bool refreshRequest_ = false;

    //....ĘãĖĀčšgŦĘįXVt°OÜ·
    bool updatePause_ = false;

    //....đĢÏâÜ·âtÅŅãtĄREXg
    List<ScrollItem> freeScrollList_ = new List<ScrollItem>();

    //....gpĪ­âčXg
    Dictionary<int, ScrollItemData> useScrollList_ = new Dictionary<int, ScrollItemData>();

    #endregion

    //===========================================================================
    #region öJðö

    //---------------------------------------------------------------------------
    /// <summary>
    /// XVîšrC ęąžĶsĩÄūļ
    /// </summary>
    public void Setup(IScrollData scrollData)
    {
        scrollData_ = scrollData;
        var widgetLocPos = scrollData_.scrollItemBase.transform.localPosition;
        var rect = Utility.calcWidgetsRect(scrollData_.scrollItemBase);

        //....[räĖiÞŲXg[j
        widgetWorldRect_ = Utility.calcWidgetsWorldRect(scrollData_.scrollItemBase);
        // Subtracting the position stores only the extent and offset, so later moves can be
        // re-applied.
        widgetWorldRect_.center -= (Vector2)scrollData_.scrollItemBase.transform.position;

        var cellHeight = rect.height;
        this.startPos_ = widgetLocPos;
        this.offset_ = scrollData_.scrollCellHeight;
        // The overlap test is in world space, so the local step is scaled. For example, an offset
        // of 100 at lossyScale.y 0.0025 gives 0.25 world units per index.
        this.worldOfs_ = offset_ * scrollData_.scrollItemBase.transform.lossyScale.y;

        if (scrollData_.scrollItemCount > 0)
        {
            // With 5 items, an offset of 100 and a cellHeight of 80, the height is 480. The center
            // moves down by (480-80)/2 = 200, so the extra 400 extends only downward from the
            // first cell.
            rect.height = offset_ * (scrollData_.scrollItemCount - 1) + cellHeight;
            rect.center = new Vector2(rect.center.x, widgetLocPos.y - (rect.height - cellHeight) * 0.5f);
        }
        else
        {
            // An empty list still reports a zero-height rect to UpdateWidgetRect.
            rect.height = 0;
        }

        scrollData_.UpdateWidgetRect(rect);

        //....ĮĮtu
        {
            var scrollGO = scrollData_.scrollVisibleWidget.gameObject;
            activeRect_ = Utility.calcWidgetsWorldRect(scrollGO);
            // The viewport is stored relative to the visible widget, so Update can re-add the
            // widget's current position if it moves.
            activeRect_.center = activeRect_.center - (Vector2)scrollGO.transform.position;
        }
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// ObV
    /// </summary>
    public void Update()
    {
        // While paused, a pending refresh request stays set until updates resume.
        if (updatePause_)
        {
            return;
        }

        if (scrollData_ == null)
        {
            return;
        }

        //---------------------------------------------------
        //....RNgČįVüsű
        if (refreshRequest_)
        {
            refreshRequest_ = false;
            // Refresh runs before the position check. Indexes that become valid are bound only
            // once the y change test passes, for example after SetForceUpdate.
            Refresh();
        }

        var nowPos = scrollData_.scrollItemBase.transform.position;
        var scrollPos = nowPos.y;
        // This is an exact float comparison on y only, so horizontal movement alone never
        // re-evaluates visibility.
        if (scrollPos == oldScrollPos_)
        {
            return;
        }
        oldScrollPos_ = scrollPos;

        //---------------------------------------------------
        //....ÛÝĖĮĮtuÉč·éOõÃAĄhpĖŅđīü·
        var trans = scrollData_.scrollVisibleWidget.transform;

        //....Xg[
        var actRect = activeRect_;
        actRect.center = actRect.center + (Vector2)trans.position;

        {
            var nowOfs = scrollData_.scrollItemBase.transform.position;
            // Every index is tested on each position change, so the cost grows with
            // scrollItemCount.
            for (int i = 0; i < scrollData_.scrollItemCount; i++)
            {
                var wdgtRect = widgetWorldRect_;
                // For index 3 at 0.25 world units per step, the rectangle is lowered 0.75 below
                // the template's current world y.
                wdgtRect.center = new Vector2(wdgtRect.center.x + nowOfs.x, wdgtRect.center.y - worldOfs_ * i + nowOfs.y);

                if (actRect.Overlaps(wdgtRect))
                {
                    //....ęxÕOČĄÎČšæÉgpļæĖÎs
                    if (!useScrollList_.ContainsKey(i))
                    {
                        ScrollItem item;
                        bool chg = false;
                        // If the pool is empty, a new item is created; otherwise the item added
                        // most recently is reused.
                        if (freeScrollList_.Count == 0)
                        {
                            //....ķ
                            item = scrollData_.CreateScrollItem();
                            chg = true;  //....Č­ĻÍÆč·ņ
                        }
                        else
                        {
                            //....æūïđáķ
                            var lastIdx = freeScrollList_.Count - 1;
                            item = freeScrollList_[lastIdx];
                            chg = true;  //....Č­ĻÍÆč·ņ
                            freeScrollList_.RemoveAt(lastIdx);
                        }

                        //....Ú
                        if (chg)
                        {
                            // For index 2 with an offset of 100, the item sits 200 local units
                            // below startPos_.
                            var pos = (Vector3)startPos_;
                            pos.y -= offset_ * i;
                            scrollData_.SetupScrollItem(item, i, pos);
                            useScrollList_.Add(i, new ScrollItemData(pos, item));
                        }
                    }
                }
                else
                {
                    ScrollItemData existItem;
                    //....Âæïsíl
                    if (useScrollList_.TryGetValue(i, out existItem))
                    {
                        //....ŪŪđĢÏâÜ·
                        scrollData_.UnsetScrollItem(existItem.item);
                        // Hidden items are only unset and pooled here; ReleaseScrollItem is called
                        // later, in Release.
                        freeScrollList_.Add(existItem.item);

                        useScrollList_.Remove(i);
                    }
                }
            }
        }
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// XVîsrC½ĪĮtČįČÉđŅ·
    /// </summary>
    public void Refresh()
    {
        var itemNum = scrollData_.scrollItemCount;

        // Keys are collected first because removing from a Dictionary while enumerating it throws
        // InvalidOperationException.
        var releaseList = new List<int>();
        foreach (var item in useScrollList_)
        {
            // Indexes still below the count keep their item and stored position and are only
            // rebound.
            if (item.Key < itemNum)
            {
                //....ččĐįXÅŅãsĶūéąÆIIÉđŅĩÄČķĩĩÜ šSčĩĻÍæů
                //  ūĖûŧļ·uRtÅïŅÔŧÍ»ĮVĖōP­uĘvy­Iļ·`C{X
                scrollData_.RefreshScrollItem(item.Value.item, item.Key, item.Value.pos);
            }
            else
            {
                //....čŽ čŽŲĒgóŅĒķk·é
                releaseList.Add(item.Key);
            }
        }

        //....ękÔhpĐŪ[vğŧē·é
        foreach (var releaseKey in releaseList)
        {
            // Indexes at or beyond the new count are unset and pooled, just as if they had
            // scrolled out.
            var releaseItem = useScrollList_[releaseKey].item;
            //....ŪŪđĢÏâÜ·
            scrollData_.UnsetScrollItem(releaseItem);
            freeScrollList_.Add(releaseItem);

            useScrollList_.Remove(releaseKey);
        }
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// XVîsÉ¯įXVvđīÔ·
    /// </summary>
    public void RefreshRequest()
    {
        // The flag is consumed by the next Update that is neither paused nor missing Setup.
        refreshRequest_ = true;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// Clear
    /// </summary>
    public void Release()
    {
        foreach (var item in useScrollList_)
        {
            // In-use items are unset before release, while pooled items were already unset when
            // they entered the pool.
            scrollData_.UnsetScrollItem(item.Value.item);
            scrollData_.ReleaseScrollItem(item.Value.item);
        }

        foreach (var item in freeScrollList_)
        {
            scrollData_.ReleaseScrollItem(item);
        }
        // scrollData_ is kept, so a later Update can create items again from scratch.
        useScrollList_.Clear();
        freeScrollList_.Clear();
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// ŽïĐđXVķįÆŪđĮšź
    /// </summary>
    public void SetForceUpdate()
    {
        // Restoring the sentinel makes the next Update skip the unchanged-position early return.
        oldScrollPos_ = Single.MaxValue;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// XVîšgŦĘŨķį
    /// </summary>
    public void SetUpdatePause(bool updatePause)
    {
        // Setting this to true stops Update entirely, including visibility checks and deferred
        // refreshes.
        updatePause_ = updatePause;
    }

    #endregion
}
