/*
 * Resolution is an immutable display mode made of a rectangle, color depth, orientation and device
 * index. It has value equality over all four and an ordering by pixel area, then depth, then
 * width. Display describes one video device with its supported resolutions and a settable current
 * resolution. Its constructor requires the current resolution to be in that list. Display equality
 * covers every field, while CompareSignature matches only the two name strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Quasalia.Komado.KomadoCore
{
    /// <summary>
    /// 解像度を表すクラスです。
    /// </summary>
    public class Resolution : IComparable<Resolution>, ICloneable
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="r"></param>
        /// <param name="cd"></param>
        /// <param name="o"></param>
        /// <param name="di"></param>
        public Resolution(Rectangle r, int cd, bool o, int di)
        {
            // The fields are set only here and have no setters, so a Resolution does not change
            // after construction; Utilities builds altered copies instead.
            rect = r;
            colorDepth = cd;
            orientation = o;
            devIndex = di;
        }

        /// <summary>
        /// 解像度を返します。
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                return rect;
            }
        }

        /// <summary>
        /// ビットの深さを返します。
        /// </summary>
        public int ColorDepth
        {
            get
            {
                return colorDepth;
            }
        }

        /// <summary>
        /// 回転の有無を返します。
        /// </summary>
        public bool Orientation
        {
            get
            {
                return orientation;
            }
        }

        /// <summary>
        /// ビデオデバイスと関連付けられているデバイスインデックスを取得します。
        /// </summary>
        public int DevIndex
        {
            get
            {
                return devIndex;
            }
        }

        /// <summary>
        /// Null and non-Resolution arguments give false; otherwise the typed overload compares all
        /// four fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Resolution res = obj as Resolution;
            if (res == null)
            {
                return false;
            }

            return Equals(res);
        }

        public bool Equals(Resolution that)
        {
            if (that == null)
            {
                return false;
            }

            return rect.Equals(that.rect) &&
                colorDepth == that.colorDepth &&
                orientation == that.orientation &&
                devIndex == that.devIndex;
        }

        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal values get equal hashes.
        /// Orientation adds 0 when true and 1 when false.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 37 + rect.GetHashCode();
            hash = hash * 37 + colorDepth;
            hash = hash * 37 + (orientation ? 0 : 1);
            hash = hash * 37 + devIndex;
            return hash;
        }

        #region IComparable<Resolution> メンバ

        /// <summary>
        /// Orders by pixel area, then color depth, then width. 1280x1024 (1310720 pixels) sorts
        /// before 1600x900 (1440000 pixels). 1024x768 and 768x1024 share an area, so at equal depth
        /// they compare by width and give 256. Position, orientation and device index are ignored,
        /// so two unequal resolutions can compare as 0. A null argument sorts first.
        /// </summary>
        public int CompareTo(Resolution that)
        {
            if (that == null)
            {
                return 1;
            }

            if (rect.Width * rect.Height == that.rect.Width * that.rect.Height)
            {
                if (ColorDepth == that.ColorDepth)
                {
                    return rect.Width - that.Rect.Width;
                }
                else
                {
                    return ColorDepth - that.ColorDepth;
                }
            }
            else
            {
                return rect.Width * rect.Height - that.rect.Width * that.rect.Height;
            }
        }

        #endregion


        #region ICloneable メンバ

        /// <summary>
        /// All fields are value types, so the shallow copy shares nothing with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        private Rectangle rect;     //!< 解像度
        private int colorDepth;     //!< ビットの深さ
        private bool orientation;   //!< 回転の有無
        private int devIndex;       //!< デバイスインデックス
    }

    /// <summary>
    /// Describes a video device; its current resolution is the one the layout methods in Utilities
    /// read.
    /// </summary>
    public class Display
    {
        public Display(bool kmdVideoDevice, bool primary, bool hide, string devName, string devString, IList<Resolution> resols, Resolution currentReso)
        {
            if (devName == null || devString == null || resols == null)
            {
                throw new ArgumentNullException("The arguments doesn't allowed null .");
            }

            // Contains uses Resolution.Equals, so currentReso must equal a list entry by value,
            // not be the same object. A null currentReso is allowed.
            if (currentReso != null && !resols.Contains(currentReso))
            {
                throw new ArgumentException("The resols doesn't contains currentReso.");
            }

            komadoVideoDevice = kmdVideoDevice;
            primaryDisplay = primary;
            this.hide = hide;
            deviceName = devName;
            deviceString = devString;
            // The caller's list is kept by reference, so later changes to it show through
            // Resolutions.
            resolutions = resols;
            currentResolution = currentReso;
        }

        public bool IsKomadoVideoDevice
        {
            get
            {
                return komadoVideoDevice;
            }
        }

        public bool IsHide
        {
            get
            {
                return hide;
            }
        }

        public bool IsPrimaryDisplay
        {
            get
            {
                return primaryDisplay;
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
        }

        public string DeviceString
        {
            get
            {
                return deviceString;
            }
        }

        public IList<Resolution> Resolutions
        {
            get
            {
                // Each call wraps the same list in a new read-only view. Callers cannot modify the
                // list through it, but it reflects changes to the underlying list.
                return new System.Collections.ObjectModel.ReadOnlyCollection<Resolution>(resolutions);
            }
        }

        public Resolution CurrentResolution
        {
            get
            {
                return currentResolution;
            }
            // Unlike the constructor, the setter accepts null or a resolution that is not in the
            // list.
            set
            {
                currentResolution = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            Display dev = obj as Display;

            if (dev == null)
            {
                return false;
            }

            return Equals(dev);
        }

        public bool Equals(Display that)
        {
            if (that == null)
            {
                return false;
            }

            // The lists are compared with their own Equals, which for List<T> is reference
            // identity. Displays built from separate lists with the same entries are therefore not
            // equal. Two null current resolutions count as equal.
            return komadoVideoDevice == that.komadoVideoDevice &&
                primaryDisplay == that.primaryDisplay &&
                hide == that.hide &&
                deviceName == that.deviceName &&
                deviceString == that.deviceString &&
                resolutions.Equals(that.resolutions) &&
                ((currentResolution != null) ? currentResolution.Equals(that.currentResolution) : null == that.currentResolution);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 37 * (komadoVideoDevice ? 0 : 1);
            hash = hash * 37 * (primaryDisplay ? 0 : 1);
            hash = hash * 37 * (hide ? 0 : 1);
            hash = hash * 37 + deviceName.GetHashCode();
            hash = hash * 37 + deviceString.GetHashCode();
            hash = hash * 37 + resolutions.GetHashCode();
            hash = hash * 37 + ((currentResolution != null) ? currentResolution.GetHashCode() : 0);
            return hash;
        }

        /// <summary>
        /// デバイス名とデバイス文字列の比較のみ行う
        /// </summary>
        /// <param name="that"></param>
        /// <returns></returns>
        public bool CompareSignature(Display that)
        {
            // Matches only the device name and device string, ordinally and case-sensitively, and
            // ignores flags and resolutions; a null argument gives false.
            if (that == null)
            {
                return false;
            }

            return DeviceName.Equals(that.DeviceName) &&
                DeviceString.Equals(that.DeviceString);
        }

        private bool komadoVideoDevice;         //!< Komado(異種混合)ビデオデバイスであることを示す
        private bool primaryDisplay;            //!< プライマリディスプレイであることを示す
        private bool hide;                      //!< 表示枠無しか
        private string deviceName;              //!< デバイスの名前
        private string deviceString;            //!< デバイスの文字列
        private IList<Resolution> resolutions;  //!< ビデオデバイスがサポートしている解像度の集合
        private Resolution currentResolution;   //!< 現在のビデオデバイスの解像度
    }
}
