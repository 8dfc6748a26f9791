/*
 * Checks that each record, after Init and one field write, marshals to exactly its Size and places
 * that field's bytes at a fixed native offset. ToBytes produces the native bytes and Slice cuts
 * out the range each test compares. The header tests also pin the command code to bytes 0 to 55,
 * the version to 56 and the size to 60.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

public class CommonStructTests
{
    // Marshals a record into its native layout, as a device call would receive it.
    private static byte[] ToBytes<T>(T record) where T : struct
    {
        // The array length comes from Marshal.SizeOf, so comparing it with Size checks the
        // declared size against the real layout. The buffer is freed in finally, so it is released
        // even when StructureToPtr or Copy throws.
        byte[] bytes = new byte[Marshal.SizeOf<T>()];
        IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
        try
        {
            Marshal.StructureToPtr(record, buffer, false);
            Marshal.Copy(buffer, bytes, 0, bytes.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
        return bytes;
    }

    private static byte[] Slice(byte[] bytes, int offset, int length)
    {
        // AsSpan throws when offset plus length runs past the array, so a wrong offset fails the
        // test instead of comparing fewer bytes.
        return bytes.AsSpan(offset, length).ToArray();
    }

    [Fact]
    public void PostShiftInfoMarshalsToItsSize()
    {
        POST_SHIFT_INFO info = new POST_SHIFT_INFO();
        info.Init();
        byte[] post = Encoding.UTF8.GetBytes("Sales");
        byte[] company = Encoding.UTF8.GetBytes("Acme");
        post.CopyTo(info.PostInfo[0].PostName, 0);
        company.CopyTo(info.CompanyName, 0);

        byte[] bytes = ToBytes(info);

        Assert.Equal(info.Size, bytes.Length);
        // The first post's name starts at byte 296 and the company name at 2344, so any change to
        // a field laid out before them shifts these offsets and fails here.
        Assert.Equal(post, Slice(bytes, 296, post.Length));
        Assert.Equal(company, Slice(bytes, 2344, company.Length));
    }

    [Fact]
    public void UserInfoMarshalsToItsSize()
    {
        USER_INFO user = new USER_INFO();
        user.Init();
        byte[] name = Encoding.UTF8.GetBytes("Yamada");
        name.CopyTo(user.UserName, 0);

        byte[] bytes = ToBytes(user);

        Assert.Equal(user.Size, bytes.Length);
        Assert.Equal(name, Slice(bytes, 16, name.Length));
    }

    [Fact]
    public void UserInfoStringIdMarshalsToItsSize()
    {
        USER_INFO_STRING_ID user = new USER_INFO_STRING_ID();
        user.Init();
        byte[] id = Encoding.UTF8.GetBytes("A-0042");
        id.CopyTo(user.UserId, 0);

        byte[] bytes = ToBytes(user);

        Assert.Equal(user.Size, bytes.Length);
        Assert.Equal(id, Slice(bytes, 8, id.Length));
    }

    [Fact]
    public void TimeZoneMarshalsToItsSize()
    {
        TIME_ZONE zone = new TIME_ZONE();
        zone.Init();
        zone.TimeSlots[0] = new TIME_SLOT { StartHour = 9, StartMinute = 30, EndHour = 17, EndMinute = 45 };

        byte[] bytes = ToBytes(zone);

        Assert.Equal(zone.Size, bytes.Length);
        // Each of the slot's four values takes one byte at 8 to 11, in the order start hour, start
        // minute, end hour, end minute.
        Assert.Equal(new byte[] { 9, 30, 17, 45 }, Slice(bytes, 8, 4));
    }

    [Fact]
    public void UserWeekPassTimeMarshalsToItsSize()
    {
        USER_WEEK_PASS_TIME pass = new USER_WEEK_PASS_TIME();
        pass.Init();
        byte[] week = { 1, 2, 3, 4, 5, 6, 7 };
        week.CopyTo(pass.WeekPassTime, 0);

        byte[] bytes = ToBytes(pass);

        Assert.Equal(pass.Size, bytes.Length);
        Assert.Equal(week, Slice(bytes, 8, week.Length));
    }

    [Fact]
    public void ExtCmdStructHeaderMarshalsCodeVersionAndSize()
    {
        ExtCmdStructHeader header = new ExtCmdStructHeader();
        header.Init("SetUserInfo", 2, 184);

        byte[] bytes = ToBytes(header);

        Assert.Equal(64, bytes.Length);
        // Twelve bytes cover "SetUserInfo" plus the zero byte after it. The version and size are
        // read back as Int32 in machine byte order.
        Assert.Equal(Encoding.UTF8.GetBytes("SetUserInfo\0"), Slice(bytes, 0, 12));
        Assert.Equal(2, BitConverter.ToInt32(bytes, 56));
        Assert.Equal(184, BitConverter.ToInt32(bytes, 60));
    }

    [Fact]
    public void ExtCmdStructHeaderCutsLongCodeTo55Bytes()
    {
        string code = new string('C', 60);
        ExtCmdStructHeader header = new ExtCmdStructHeader();
        header.Init(code, 1, 0);

        byte[] bytes = ToBytes(header);

        // A 60-character code keeps only its first 55 bytes, and byte 55 stays zero, so the field
        // still ends in a terminator.
        Assert.Equal(Encoding.UTF8.GetBytes(code.Substring(0, 55)), Slice(bytes, 0, 55));
        Assert.Equal(0, bytes[55]);
    }
}
