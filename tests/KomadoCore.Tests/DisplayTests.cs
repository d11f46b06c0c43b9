/*
 * Tests Resolution equality and ordering, Display equality, signature matching and constructor
 * checks, and the Utilities helpers. These helpers find the Komado display, look up, move and
 * resize resolutions, join display areas and place the Komado display's rectangle. The shared
 * fixtures A, B and K form a fixed layout: two ordinary displays side by side and a Komado display
 * next to them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace Quasalia.Komado.KomadoCore.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// Gives each display one resolution that is also its current one. The constructor rejects
        /// a current resolution that is missing from the list.
        /// </summary>
        private static Display MakeDisplay(string name, bool komado, Rectangle current)
        {
            Resolution cur = new Resolution(current, 32, false, 0);
            return new Display(komado, false, false, name, name + " adapter", new List<Resolution>() { cur }, cur);
        }

        // A and B sit side by side; K is the Komado display being placed.
        private static readonly Display A = MakeDisplay("A", false, new Rectangle(0, 0, 1920, 1080));
        /// <summary>
        /// B starts at x=1920, where A ends. Together A and B span x 0..3200 and y 0..1080.
        /// </summary>
        private static readonly Display B = MakeDisplay("B", false, new Rectangle(1920, 0, 1280, 1024));
        /// <summary>
        /// K's left edge at 3200 equals B's right edge (1920+1280), so K touches B without
        /// overlapping it.
        /// </summary>
        private static readonly Display K = MakeDisplay("K", true, new Rectangle(3200, 200, 768, 1024));
        private static readonly List<Display> All = new List<Display>() { A, B, K };

        [Fact]
        public void Resolution_EqualityAndOrdering()
        {
            // Equality and the hash code depend on all four arguments. Changing only the last one,
            // from 1 to 2, makes the resolutions unequal.
            Resolution r = new Resolution(new Rectangle(0, 0, 1024, 768), 32, true, 1);
            Assert.True(r.Equals(new Resolution(new Rectangle(0, 0, 1024, 768), 32, true, 1)));
            Assert.Equal(r.GetHashCode(), new Resolution(new Rectangle(0, 0, 1024, 768), 32, true, 1).GetHashCode());
            Assert.False(r.Equals(new Resolution(new Rectangle(0, 0, 1024, 768), 32, true, 2)));

            // r ranks above a 1280x600 mode even though that mode is wider. It also ranks above
            // the same size with 16 instead of 32, and above its swapped 768x1024 form. Any
            // resolution ranks above null.
            Assert.True(r.CompareTo(new Resolution(new Rectangle(0, 0, 1280, 600), 32, true, 1)) > 0);
            Assert.True(r.CompareTo(new Resolution(new Rectangle(0, 0, 1024, 768), 16, true, 1)) > 0);
            Assert.True(r.CompareTo(new Resolution(new Rectangle(0, 0, 768, 1024), 32, true, 1)) > 0);
            Assert.True(r.CompareTo(null) > 0);
        }

        [Fact]
        public void Display_EqualityAndSignature()
        {
            Resolution cur = new Resolution(new Rectangle(0, 0, 800, 600), 32, false, 0);
            Resolution other = new Resolution(new Rectangle(0, 0, 1024, 768), 32, false, 0);
            List<Resolution> list = new List<Resolution>() { cur, other };
            Display d = new Display(false, true, false, "DISPLAY1", "Adapter", list, cur);

            // Displays compare equal only when the current resolution matches too. Swapping cur
            // for other breaks equality.
            Assert.Equal(d, new Display(false, true, false, "DISPLAY1", "Adapter", list, cur));
            Assert.NotEqual(d, new Display(false, true, false, "DISPLAY1", "Adapter", list, other));

            // moved differs from d only in its three flags and a null current. CompareSignature
            // still matches it, so those parts play no role in the signature, while a different
            // adapter string does.
            Display moved = new Display(true, false, true, "DISPLAY1", "Adapter", list, null);
            Assert.NotEqual(d, moved);
            Assert.True(d.CompareSignature(moved));
            Assert.False(d.CompareSignature(new Display(false, true, false, "DISPLAY1", "Other", list, cur)));
        }

        [Fact]
        public void Display_RejectsNullsAndUnknownCurrent()
        {
            List<Resolution> list = new List<Resolution>();
            Resolution cur = new Resolution(new Rectangle(0, 0, 800, 600), 32, false, 0);

            // A null name, adapter string or list each throw ArgumentNullException. A null current
            // is accepted, but a current that is absent from the list throws ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new Display(false, false, false, null, "s", list, null));
            Assert.Throws<ArgumentNullException>(() => new Display(false, false, false, "n", null, list, null));
            Assert.Throws<ArgumentNullException>(() => new Display(false, false, false, "n", "s", null, null));
            Assert.Throws<ArgumentException>(() => new Display(false, false, false, "n", "s", list, cur));
        }

        [Fact]
        public void Utilities_FindAndReshape()
        {
            // FindKomadoDisplay returns the same instance that has the Komado flag, and null when
            // no display has it.
            Assert.Same(K, Utilities.FindKomadoDisplay(All));
            Assert.Null(Utilities.FindKomadoDisplay(new List<Display>() { A, B }));

            // Two modes share the size 1024x768. Looking up that size is expected to return deep,
            // the 32 one, not the 16 one listed after it.
            Resolution deep = new Resolution(new Rectangle(0, 0, 1024, 768), 32, false, 3);
            List<Resolution> list = new List<Resolution>()
            {
                new Resolution(new Rectangle(0, 0, 800, 600), 32, false, 3),
                deep,
                new Resolution(new Rectangle(0, 0, 1024, 768), 16, false, 3)
            };
            Display d = new Display(true, false, false, "n", "s", list, deep);
            Assert.Same(deep, Utilities.FindResolution(list, new Size(1024, 768)));
            // The Display overload searches that display's list. A size absent from the list, such
            // as 640x480, gives null.
            Assert.Same(deep, Utilities.FindResolution(d, new Size(1024, 768)));
            Assert.Null(Utilities.FindResolution(d, new Size(640, 480)));

            // The Rectangle overload replaces both position and size and keeps the other three
            // arguments. The Point overload keeps the size 1024x768, and ResizeResolution keeps
            // the location 5,6.
            Resolution moved = Utilities.MoveResolution(deep, new Rectangle(5, 6, 7, 8));
            Assert.True(moved.Equals(new Resolution(new Rectangle(5, 6, 7, 8), 32, false, 3)));
            Assert.True(Utilities.MoveResolution(deep, new Point(5, 6)).Equals(new Resolution(new Rectangle(5, 6, 1024, 768), 32, false, 3)));
            Assert.True(Utilities.ResizeResolution(moved, new Size(640, 480)).Equals(new Resolution(new Rectangle(5, 6, 640, 480), 32, false, 3)));
        }

        [Fact]
        public void Utilities_JoinAndDefaultLayout()
        {
            // With K excluded, the join is the bounding box of A and B: right is 1920+1280=3200
            // and bottom is max(1080, 1024)=1080.
            Assert.Equal(new Rectangle(0, 0, 3200, 1080), Utilities.CalcJoinDisplays(All, new List<Display>() { K }));
            // The default place puts the requested 768x1024 size at the joined area's right edge
            // (x=3200) and top (y=0).
            Assert.Equal(new Rectangle(3200, 0, 768, 1024), Utilities.LayoutDefaultRectangle(All, K, new Size(768, 1024)));
        }

        [Fact]
        public void Utilities_LayoutDisplayRectangle()
        {
            // Matches the LayoutDefaultRectangle result from the test above. Each rejected
            // placement must land here.
            Rectangle defaultPlace = new Rectangle(3200, 0, 768, 1024);

            // Overlapping A: moved to the default place.
            Assert.Equal(defaultPlace, Utilities.LayoutDisplayRectangle(All, K, new Rectangle(100, 100, 768, 1024)));
            // Touching B's right edge (and lying on K itself, which is excluded): kept.
            Rectangle touching = new Rectangle(3200, 200, 768, 1024);
            // Sharing only the edge x=3200 with B counts as touching, not overlapping, so the
            // rectangle is returned unchanged.
            Assert.Equal(touching, Utilities.LayoutDisplayRectangle(All, K, touching));
            // Touching nothing: moved to the default place.
            Assert.Equal(defaultPlace, Utilities.LayoutDisplayRectangle(All, K, new Rectangle(5000, 2000, 768, 1024)));
        }
    }
}
