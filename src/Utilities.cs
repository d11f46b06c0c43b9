/*
 * Helpers over Display and Resolution. They find the Komado display or a resolution by size,
 * derive moved or resized copies of a resolution, and lay out a rectangle against the desktop
 * formed by the displays' current resolutions. LayoutDisplayRectangle keeps a requested rectangle
 * only if it fits beside the other displays. Otherwise it calls LayoutDefaultRectangle, which uses
 * CalcJoinDisplays to find the right edge of their union.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Quasalia.Komado.KomadoCore
{
    public static class Utilities
    {
        /// <summary>
        /// Komadoようビデオデバイスを探す
        /// </summary>
        /// <param name="displays">ビデオデバイスリスト</param>
        /// <returns></returns>
        public static Display FindKomadoDisplay(IList<Display> displays)
        {
            // Returns the first display flagged as the Komado video device, or null if there is
            // none.
            return displays.Where(d => d.IsKomadoVideoDevice).FirstOrDefault();
        }

        /// <summary>
        /// 解像度を探す
        /// </summary>
        /// <param name="display">ビデオデバイス</param>
        /// <param name="size">解像度</param>
        /// <returns></returns>
        public static Resolution FindResolution(Display display, Size size)
        {
            return FindResolution(display.Resolutions, size);
        }

        /// <summary>
        /// 解像度を探す
        /// </summary>
        /// <param name="resolutions">解像度リスト</param>
        /// <param name="size">解像度</param>
        /// <returns></returns>
        public static Resolution FindResolution(IList<Resolution> resolutions, Size size)
        {
            // Matches on width and height only, ignoring position, depth and device index. The
            // first match in list order wins, and null means no match.
            return resolutions.Where(delegate(Resolution r)
            {
                return r.Rect.Width == size.Width && r.Rect.Height == size.Height;
            }).FirstOrDefault();
        }

        /// <summary>
        /// 指定した矩形で解像度を作る
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Resolution MoveResolution(Resolution resolution, Rectangle r)
        {
            // Builds a new Resolution rather than changing the argument: depth, orientation and
            // device index are kept, and the rectangle is replaced whole.
            return new Resolution(r, resolution.ColorDepth, resolution.Orientation, resolution.DevIndex);
        }

        /// <summary>
        /// 指定した開始位置で、大きさが変わらない解像度を作る
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static Resolution MoveResolution(Resolution resolution, Point p)
        {
            return new Resolution(new Rectangle(p, resolution.Rect.Size), resolution.ColorDepth, resolution.Orientation, resolution.DevIndex);
        }

        /// <summary>
        /// 指定したサイズで、開始位置が変わらない解像度を作る
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Resolution ResizeResolution(Resolution resolution, Size s)
        {
            return new Resolution(new Rectangle(resolution.Rect.Location, s), resolution.ColorDepth, resolution.Orientation, resolution.DevIndex);
        }

        /// <summary>
        /// curentモードが入っているディスプレイを連結する
        /// </summary>
        /// <param name="displays"></param>
        /// <param name="exceptDisplays">除外リスト</param>
        /// <returns></returns>
        public static Rectangle CalcJoinDisplays(IList<Display> displays, IList<Display> exceptDisplays)
        {
            // The first display starts the union, so the result covers only the displays: two at
            // (1920,0,1280,1024) and (3200,0,800,600) give (1920,0,2080,1024).
            Rectangle result = Rectangle.Empty;
            // Except removes the excluded displays by Display.Equals and also collapses
            // duplicates. Every remaining display needs a current resolution, or reading its Rect
            // throws NullReferenceException.
            foreach (var d in displays.Except(exceptDisplays))
            {
                result = result.IsEmpty ? d.CurrentResolution.Rect : Rectangle.Union(result, d.CurrentResolution.Rect);
            }
            return result;
        }

        /// <summary>
        /// 縦長の矩形を配置する
        /// </summary>
        /// <param name="displays"></param>
        /// <param name="exceptDisplays"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Rectangle LayoutDefaultRectangle(IList<Display> displays, Display exceptDisplays, Size s)
        {
            // Places the rectangle at y = 0, just right of the other displays. If they join to
            // (0,0,1920,1080), an 800x600 request becomes (1920,0,800,600).
            Rectangle rect = CalcJoinDisplays(displays,new List<Display>(){exceptDisplays});
            return new Rectangle(rect.Right, 0, s.Width, s.Height);
        }

        /// <summary>
        /// 指定した矩形領域がinDisplaysに入っているか調べて、入っていれば暗黙的に再配置する。
        /// </summary>
        /// <param name="displays"></param>
        /// <param name="exceptDisplays">除外リスト</param>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static Rectangle LayoutDisplayRectangle(IList<Display> displays, Display exceptDisplays, Rectangle rect)
        {
            // The excluded display is matched by reference here. IntersectsWith counts only shared
            // area, so a display that merely touches the rectangle's edge does not count as
            // overlapping.
            Display overlapping = displays.Where(
                di => !ReferenceEquals(di, exceptDisplays) && 
                di.CurrentResolution.Rect.IntersectsWith(rect)
                ).FirstOrDefault();

            if (overlapping != null)
            {
                return LayoutDefaultRectangle(displays, exceptDisplays, rect.Size);
            }


            // One-pixel strips just outside the left, top, right and bottom edges. For
            // (100,50,200,100) they are (99,50,1,100), (100,49,200,1), (300,50,1,100) and
            // (100,150,200,1). A display that meets a strip shares an edge with the rectangle;
            // touching at a corner alone does not count.
            List<Rectangle> rects = new List<Rectangle>()
            {
                new Rectangle(Point.Add(rect.Location, new Size(-1, 0)), new Size(1, rect.Height)),
                new Rectangle(Point.Add(rect.Location, new Size(0, -1)), new Size(rect.Width, 1)),
                new Rectangle(Point.Add(rect.Location, new Size(rect.Width, 0)), new Size(1, rect.Height)),
                new Rectangle(Point.Add(rect.Location, new Size(0, rect.Height)), new Size(rect.Width, 1))
            };

            bool adjacent = false;

            foreach (var di in displays)
            {
                // FirstOrDefault yields Rectangle.Empty when no strip is hit. Each strip has a
                // width or height of 1, so a non-empty result means a hit.
                Rectangle hit = rects.Where(r => !ReferenceEquals(di, exceptDisplays) && di.CurrentResolution.Rect.IntersectsWith(r)).FirstOrDefault();
                if (!hit.IsEmpty)
                {
                    adjacent = true;
                    break;
                }
            }

            // The requested rectangle is kept only when it overlaps no other display and shares an
            // edge with at least one; otherwise it moves to the default position.
            if (!adjacent)
            {
                return LayoutDefaultRectangle(displays, exceptDisplays, rect.Size);
            }
            else
            {
                return rect;
            }
            
        }
    }
}
