/*
 * Builds each device record the way a real call would, marshals it to native memory, and prints
 * the record's own Size beside the marshalled byte count so the two can be compared. Each record
 * is created, Init runs, fields are written, and only then is the record marshalled. The last
 * record is a header built from the USER_INFO record's Ver and Size, and it is dumped as hex.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

// Fills each record as the program does before a device call and shows what the device receives.
internal static class Program
{
    /// <summary>
    /// Copies the record into unmanaged memory with StructureToPtr, reads back
    /// Marshal.SizeOf&lt;T&gt;() bytes and frees the buffer. The size argument is only printed and
    /// never checked, and the bytes are returned for the caller to inspect.
    /// </summary>
    private static byte[] Marshalled<T>(string name, int size, T record) where T : struct
    {
        byte[] bytes = new byte[Marshal.SizeOf<T>()];
        IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
        Marshal.StructureToPtr(record, buffer, false);
        Marshal.Copy(buffer, bytes, 0, bytes.Length);
        Marshal.FreeHGlobal(buffer);
        Console.WriteLine($"{name}: Size {size}, marshalled {bytes.Length} bytes");
        return bytes;
    }

    private static void Main()
    {
        uint userId = 42;
        byte[] userName = Encoding.UTF8.GetBytes("Yamada Taro");

        POST_SHIFT_INFO shift = new POST_SHIFT_INFO();
        shift.Init();
        Encoding.UTF8.GetBytes("Reception").CopyTo(shift.PostInfo[0].PostName, 0);
        shift.ShiftTime[0] = new SHIFT_TIME_SLOT { ShiftId = 1, TimeSlot = new TIME_SLOT { StartHour = 9, EndHour = 18 } };
        Marshalled("POST_SHIFT_INFO", shift.Size, shift);

        USER_INFO user = new USER_INFO();
        user.Init();
        user.UserId = userId;
        userName.CopyTo(user.UserName, 0);
        Marshalled("USER_INFO", user.Size, user);

        USER_INFO_STRING_ID userText = new USER_INFO_STRING_ID();
        userText.Init();
        // The same user id 42 is stored here as decimal text, so the field receives the bytes of
        // "42" rather than a number.
        Encoding.UTF8.GetBytes(userId.ToString()).CopyTo(userText.UserId, 0);
        userName.CopyTo(userText.UserName, 0);
        Marshalled("USER_INFO_STRING_ID", userText.Size, userText);

        TIME_ZONE zone = new TIME_ZONE();
        zone.Init();
        zone.TimeZoneId = 1;
        zone.TimeSlots[0] = new TIME_SLOT { StartHour = 8, StartMinute = 30, EndHour = 17, EndMinute = 15 };
        Marshalled("TIME_ZONE", zone.Size, zone);

        USER_WEEK_PASS_TIME pass = new USER_WEEK_PASS_TIME();
        pass.Init();
        pass.UserId = userId;
        pass.WeekPassTime[1] = 1;
        Marshalled("USER_WEEK_PASS_TIME", pass.Size, pass);

        ExtCmdStructHeader header = new ExtCmdStructHeader();
        // The header names the command and takes USER_INFO's Ver and Size, so it describes the
        // user record. The 64 passed below is only the label printed beside the marshalled length.
        header.Init("SetUserInfo", user.Ver, user.Size);
        byte[] bytes = Marshalled("ExtCmdStructHeader", 64, header);
        Console.WriteLine(BitConverter.ToString(bytes));
    }
}
