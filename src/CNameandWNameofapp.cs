/*
 * Supplies a fixed table that pairs each product OPID with a window class name and a window title.
 * GetDetails builds a new list on every call, so a caller can change entries, such as their _Data
 * values, without affecting later calls.
 */
using System;
using System.Collections.Generic;

namespace ActKey
{
    /// <summary>
    /// Provide Application Detail.
    /// </summary>
    public class CNameandWNameofapp
    {
        /// <summary>
        /// The list holds 23 entries with distinct OPIDs, so a search by OPID finds at most one;
        /// they are not sorted, and every _Data starts at 0.
        /// </summary>
        public List<_OPID_CName_WName_Data> GetDetails()
        {
            // Some entries are partial: OPID "209" has a class name but an empty title, "114" and
            // "301" have both names empty, and "133" and "135" use digit strings as class names.
            // Empty names are "" rather than null. OPIDs "122" and "147" are the two that BuyLink
            // treats specially.
            List<_OPID_CName_WName_Data> _OPID_CName_WName_Data_List_Create = new List<_OPID_CName_WName_Data>()
            {
                new _OPID_CName_WName_Data
                {
                    // OPID values are text and compared as such, so "201" matches only that exact
                    // string, not "0201".
                    _OPID = "201", 
                    Class_Name = "RSREPAIR_OSTPST", 
                    Window_Name = "Zentemex Convert OST to PST", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "202", 
                    Class_Name = "RSMDRIVEDEFRAG_CLASS", 
                    Window_Name = "Zentemex Drive Defrag", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "203", 
                    Class_Name = "RSDRIVEWIPE_CLASS", 
                    Window_Name = "Zentemex Drive Wipe", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "204", 
                    Class_Name = "RSFILEERASER_CLASS", 
                    Window_Name = "Zentemex File Eraser", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "122", 
                    Class_Name = "OBM_EMAIL_BACKUP_CLASS", 
                    Window_Name = "Zentemex Outlook Backup & Migrate", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "151", 
                    Class_Name = "RSPRIVACYCLEANER_IND_CLASS", 
                    Window_Name = "Zentemex Privacy Cleaner - FREE Edition", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "147",
                    Class_Name = "REMORECOVER_CLASS",
                    Window_Name = "Zentemex Recover",
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "205",
                    Class_Name = "ZENTEMEX_RECOVER_ANDROID_CLASS",
                    Window_Name = "Zentemex Recover for Android", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "206", 
                    Class_Name = "RECOVERDBX_CLASS", 
                    Window_Name = "Zentemex Recover Outlook Exprexx (dbx)", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "123", 
                    Class_Name = "REPAIR_AVI_CLASS", 
                    Window_Name = "Zentemex Repair AVI", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "121", 
                    Class_Name = "REPAIR_MOV_CLASS", 
                    Window_Name = "Zentemex Repair MOV", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "207",
                    Class_Name = "ZENTEMEX_REPAIRPST", 
                    Window_Name = "Zentemex Repair Outlook [PST]", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "139",
                    Class_Name = "REPAIRPPT_CLASS", 
                    Window_Name = "Zentemex Repair PowerPoint", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "125", 
                    Class_Name = "REPAIR_PSD_CLASS", 
                    Window_Name = "Zentemex Repair PSD", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "133", 
                    Class_Name = "9873368564", 
                    Window_Name = "Zentemex Repair RAR", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "209",
                    Class_Name = "RSREPAIRREGISTRY_CLASS",
                    Window_Name = "",
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "137", 
                    Class_Name = "REPAIRWORD_CLASS", 
                    Window_Name = "Zentemex Repair Word", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "135", 
                    Class_Name = "1776700173", 
                    Window_Name = "Zentemex Repair Zip", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "114", 
                    Class_Name = "", 
                    Window_Name = "", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "220", 
                    Class_Name = "DUPLICATE_PHOTO_REMOVER", 
                    Window_Name = "Zentemex Duplicate Photos Remover", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "221",
                    Class_Name = "REMODRIVERDISCOVER_CLASS",
                    Window_Name = "Zentemex Driver Discover", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "301", 
                    Class_Name = "", 
                    Window_Name = "", 
                    _Data = 0,
                },
                new _OPID_CName_WName_Data
                {
                    _OPID = "227", 
                    Class_Name = "VIDEO_REPAIR_CLASS", 
                    Window_Name = "Zentemex Video Repair",
                    _Data = 0,
                },
            };
            // The caller owns the returned list; nothing here keeps a reference to it.
            return _OPID_CName_WName_Data_List_Create;
        }
    }
    /// <summary>
    /// One table row; all four properties have public setters and no initial values, so a row
    /// created elsewhere starts with null strings and _Data 0.
    /// </summary>
    public class _OPID_CName_WName_Data
    {
        /// <summary>
        /// Kept as text to match the string OPIDs used throughout, such as the "122" and "147"
        /// checks in BuyLink.
        /// </summary>
        public string _OPID { get; set; }
        /// <summary>
        /// May be "" or a digit string.
        /// </summary>
        public string Class_Name { get; set; }
        /// <summary>
        /// May be "", as for "209", "114" and "301".
        /// </summary>
        public string Window_Name { get; set; }
        /// <summary>
        /// Set to 0 for every entry in GetDetails.
        /// </summary>
        public int _Data { get; set; }
    }
}
