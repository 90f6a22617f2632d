/*
 * Describes one mod item for publication: visibility, title, description, content folder, preview
 * file, tags and published file id. The struct uses a sequential, 1-byte-packed layout with
 * fixed-size inline string buffers for marshalling. SaveToXML serialises the whole struct to
 * mod_info.xml inside its content folder, waiting first while that file is locked.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LibTRANSVERSE.Helper;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace LibMETIER.Modding
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ItemWorkshop
    {
        [Serializable]
        public struct ELimits
        {
            /// <summary>
            /// TitleMaxLen, DescMaxLen and PathMaxLen give the SizeConst of the string fields
            /// below.
            /// </summary>
            public enum Type
            {
                TitleMaxLen = 128,
                DescMaxLen = 8000,
                PathMaxLen = 1024,
                TagMaxLen = 64,
                NbTagsMax = 64
            }
        }
        [Serializable]
        public struct EVisibility
        {
            public enum TypeVisibilite
            {
                Public,
                FriendsOnly,
                Private
            }
        }

        public ItemWorkshop.EVisibility.TypeVisibilite m_eVisibility;
        /// <summary>
        /// A ByValTStr buffer of SizeConst characters holds the terminator too. When marshalled, a
        /// title longer than 127 characters is cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.TitleMaxLen)]
        public string m_szTitle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.DescMaxLen)]
        public string m_szDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.PathMaxLen)]
        public string m_szContentFolder;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.PathMaxLen)]
        public string m_szPreviewFile;
        public List<string> m_aszTags;
        public ulong m_PublishedFileId;

        /// <summary>
        /// tags must not be null, because SetTags enumerates it directly. The published file id
        /// starts at 0.
        /// </summary>
        public ItemWorkshop(ItemWorkshop.EVisibility.TypeVisibilite visibility, string title, string description, string content, string preview, IList<string> tags)
        {
            this.m_eVisibility = visibility;
            this.m_szTitle = title;
            this.m_szDescription = description;
            this.m_szContentFolder = content;
            this.m_szPreviewFile = preview;

            // A struct constructor must assign every field before calling an instance method, so
            // the list and id are set before SetTags runs.
            this.m_aszTags = new List<string>();
            this.m_PublishedFileId = 0;

            SetTags(tags);
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice with the same tags duplicates them.
        /// Copies of this struct share the same list reference, so tags added through one copy show
        /// in the others.
        /// </summary>
        public void SetTags(IList<string> tags)
        {
            foreach (string tag in tags)
            {
                m_aszTags.Add(((string)tag));
            }
        }

        public void SaveToXML()
        {
            try
            {
                string filename = this.m_szContentFolder + "/mod_info.xml";
                // Polls every half second until the file is no longer locked, with no time limit.
                while (LibTRANSVERSE.Helper.Files.IsFileLocked(new FileInfo(filename)))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.5f));
                }

                // The StreamWriter is opened with append false, so an existing mod_info.xml is
                // overwritten. Any exception in this block is reported through Monitoring and not
                // rethrown.
                XmlSerializer x = new XmlSerializer(typeof(ItemWorkshop));
                TextWriter w = new StreamWriter(filename, false);
                x.Serialize(w, this);
                w.Flush();
                w.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(nameof(this.SaveToXML)));
            }
        }
    }
}
