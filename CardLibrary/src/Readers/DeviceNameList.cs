using System;
using System.Collections.Generic;
using SpringCardPCSC;
using System.Xml.Serialization;

namespace CardLibrary.Readers
{
    /// <summary>
    /// Used to translate device names, i.e, reader names, reported by the lectors.
    /// Also list the names that are allowed to be detected by the monitoring 
    /// service.
    /// </summary>
    [Serializable]
    public class DeviceNameList : List<DeviceName>
    {
        public DeviceNameList() : base() { }
        /// <summary>
        /// Hides the base AddRange so every added name is translated; calling through a
        /// List&lt;DeviceName&gt; reference bypasses these new methods.
        /// </summary>
        public void AddRange(IEnumerable<DeviceName> col)
        {
            foreach (DeviceName dn in col)
            {
                dn.verifyName();
                base.Add(dn);
            }
        }

        /// <summary>
        /// Entries pair by index with _ownerDeviceNameList, so both lists must keep the same length
        /// and order.
        /// </summary>
        internal static List<string> _blackList = new List<string>(
            new string[] { "CASTLES EZ710BU_CL", "CASTLES EZ710BU" }
            );
        internal static List<string> _ownerDeviceNameList = new List<string>(
            new string[] { "VELDETO2200 CL", "VELDETO2200" }
            );

        public static DeviceNameList GetPCSCReaders()
        {
            DeviceNameList result = new DeviceNameList();
            for (int i = 0; i < SCARD.Readers.Length; i++)
            {
                result.Add(new DeviceName(SCARD.Readers[i]));
            }
            return result;
        }
        /// <summary>
        /// Both Insert and Add are declared new, not override, so calls through the base type skip
        /// verifyName.
        /// </summary>
        public new void Insert(int index, DeviceName item)
        {
            item.verifyName();
            base.Insert(index, item);
        }
        public new void Add(DeviceName item)
        {
            item.verifyName();
            base.Add(item);
        }


    }
    /// <summary>
    /// A device name can be translated according to the list of
    /// known devices. Simply add the translation to the device
    /// list.
    /// </summary>
    /// <seealso cref="DeviceNameList"/>
    [Serializable]
    public class DeviceName
    {

        private string _displayName = "";

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Has no setter, so a name built with the parameterless constructor, as XML
        /// deserialization does, keeps an empty reader name.
        /// </summary>
        private string _readerName = "";
        public string ReaderName
        {
            get { return _readerName; }
        }

        public DeviceName()
        {
        }
        public DeviceName(string readerName)
        {
            _readerName = readerName;
            _displayName = readerName;
            verifyName();
        }

        /// <summary>
        /// The first matching prefix in list order wins, so "CASTLES EZ710BU_CL" must stay before
        /// "CASTLES EZ710BU" or it would be replaced by the shorter name's translation.
        /// </summary>
        internal void verifyName()
        {
            int index = DeviceNameList._blackList.FindIndex(d => _displayName.StartsWith(d));
            if (index != -1)
            {
                // Replace swaps every occurrence in the display name, while ReaderName keeps the
                // name as reported.
                _displayName = _displayName.Replace(DeviceNameList._blackList[index], DeviceNameList._ownerDeviceNameList[index]);
            }
        }
    }
}
