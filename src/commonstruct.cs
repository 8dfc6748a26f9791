/*
 * Fixed-layout records for marshaling to unmanaged memory: post names and shift slots, user shift
 * assignments keyed by a number or a 16-byte ID, time zones, weekly pass times and an
 * extended-command header. Each array field declares a ByValArray length. Each Init allocates
 * arrays of exactly that length, and most Init methods also store the marshaled byte total in
 * Size. An array left null or the wrong length cannot be marshaled, so Init has to run first.
 */
using System;
using System.Runtime.InteropServices;

internal struct POST_NAME
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] PostName;

    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        PostName = new byte[128];
    }
}

internal struct POST_SHIFT_INFO
{
    public int Size;
    public int Ver;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 4)]
    public SHIFT_TIME_SLOT[] ShiftTime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public POST_NAME[] PostInfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] CompanyName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] Reserved;

    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        // 2476 is the marshaled byte total: 8 for Size and Ver, 24 slots of 12 bytes (288), 16
        // names of 128 bytes (2048), 128 for the company name and 4 reserved.
        Size = 2476;
        Ver = 2;
        ShiftTime = new SHIFT_TIME_SLOT[6 * 4];
        PostInfo = new POST_NAME[16];
        // Allocating the outer array leaves each POST_NAME with a null byte array, so every
        // element needs its own Init.
        for (int i = 0; i < PostInfo.Length; i++)
        {
            PostInfo[i].Init();
        }
        CompanyName = new byte[128];
        Reserved = new byte[4];
    }
}

internal struct USER_INFO
{
    public int Size;              //構造体のサイズ
    public int Ver;               //構造体のバージョン  
    public uint UserId;             //ID
    public int Reserved;           //4バイト境界を合わせるための予約データ
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] UserName;         //名前
    public int PostId;             //役職ID
    public Int16 YearAssigned;      //シフト開始年
    public Int16 MonthAssigned;     //シフト開始月(1～12)
    public byte StartWeekdayOfMonth;//該当月がはじめてシフトとして利用可能になる曜日
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
    public byte[] ShiftId;           //1日～31日のシフト時間帯ID             
    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        // 184 is four 4-byte fields (16), the 128-byte name, PostId (4), two Int16 values (4), the
        // weekday byte and the 31 shift IDs.
        Size = 184;
        Ver = 2;
        YearAssigned = 0;
        MonthAssigned = 0;
        UserId = 0;
        UserName = new byte[128];
        PostId = 0;
        ShiftId = new byte[31];
    }
}
//文字列ID対応
internal struct USER_INFO_STRING_ID
{
    public int Size;              //構造体のサイズ
    public int Ver;               //構造体のバージョン  
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] UserId;           //ID
    public int Reserved;           //4バイト境界を合わせるための予約データ
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] UserName;        //名前
    public int PostId;             //役職ID
    public Int16 YearAssigned;      //シフト開始年
    public Int16 MonthAssigned;     //シフト開始月(1～12)
    public byte StartWeekdayOfMonth;//該当月がはじめてシフトとして利用可能になる曜日
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
    public byte[] ShiftId;           //1日～31日のシフト時間帯             
    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        // 196 is the USER_INFO total plus 12, because the ID grows from a 4-byte uint to 16 bytes.
        Size = 196;
        Ver = 2;
        UserId = new byte[16];
        YearAssigned = 0;
        MonthAssigned = 0;
        UserName = new byte[128];
        PostId = 0;
        ShiftId = new byte[31];
    }
}

internal struct TIME_ZONE
{
    public Int32 Size;
    public int TimeZoneId;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public TIME_SLOT[] TimeSlots;

    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        // 32 is two 4-byte ints plus six 4-byte TIME_SLOT entries.
        Size = 32;
        TimeZoneId = 0;
        TimeSlots = new TIME_SLOT[6];
    }
}

internal struct USER_WEEK_PASS_TIME
{
    public int Size;
    public uint UserId;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
    public byte[] WeekPassTime;
    public byte Reserved;

    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init()
    {
        // 16 is two 4-byte fields, seven per-day bytes and one reserved byte.
        Size = 16;
        UserId = 0;
        WeekPassTime = new byte[7];
    }
}

internal struct ExtCmdStructHeader
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
    public byte[] bytCmdCode;
    public int StructVer;
    public int StructSize;

    // 構造体を初期化します。使用する前に1度必ず呼び出して下さい
    public void Init(string asCmdCode, int aStructVer, int aStructSize)
    {
        // The command code is stored as zero-padded UTF-8 in a fixed 56-byte field.
        bytCmdCode = new byte[56];
        System.Array.Clear(bytCmdCode, 0, bytCmdCode.Length);

        byte[] lbytCmdCode = System.Text.Encoding.GetEncoding("utf-8").GetBytes(asCmdCode);
        int liCmdLength = lbytCmdCode.Length;
        // One byte is always held back, so the field ends with at least one zero. For example, a
        // code that encodes to 60 bytes keeps its first 55 bytes, and byte 55 stays zero.
        if (liCmdLength > (bytCmdCode.Length - 1))
        {
            //指定サイズを超えています
            liCmdLength = bytCmdCode.Length - 1;
        }
        System.Array.Copy(lbytCmdCode, bytCmdCode, liCmdLength);

        // Version and size are stored as given, with no check against any struct.
        StructVer = aStructVer;
        StructSize = aStructSize;
    }
}

/// <summary>
/// Four bytes with no padding, so TIME_ZONE counts 4 bytes per slot.
/// </summary>
internal struct TIME_SLOT
{
    public byte StartHour;          //開始時
    public byte StartMinute;        //開始分
    public byte EndHour;            //終了時
    public byte EndMinute;          //終了分
}

/// <summary>
/// Marshals to 12 bytes: ShiftId, the 4-byte TIME_SLOT and Reserved. POST_SHIFT_INFO's Size depends
/// on this.
/// </summary>
internal struct SHIFT_TIME_SLOT
{
    public int ShiftId;             //シフト時間帯ID
    public TIME_SLOT TimeSlot;      //時間帯
    public int Reserved;            //予約
}
