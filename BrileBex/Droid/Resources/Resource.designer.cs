// Resource ids of the files under Resources/, as the Android build generates them.
namespace BrileBex.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int arrow_r_black = 0x7f020000;
            public const int batch_job_square = 0x7f020001;
            public const int button_nor_middle = 0x7f020002;
            public const int cancel_icon = 0x7f020003;
            public const int cancel_icon_50x50 = 0x7f020004;
            public const int check_act_48_x_48_3x = 0x7f020005;
            public const int check_white = 0x7f020006;
            public const int chevrondown4 = 0x7f020007;
            public const int chevronup4 = 0x7f020008;
            public const int collapseview_50x50 = 0x7f020009;
            public const int edit_white = 0x7f02000a;
            public const int expandview_50x50 = 0x7f02000b;
            public const int flag_important = 0x7f02000c;
            public const int flag_warning = 0x7f02000d;
            public const int flash_off = 0x7f02000e;
            public const int flash_yellow = 0x7f02000f;
            public const int inbox_small = 0x7f020010;
            public const int info_white = 0x7f020011;
            public const int joblist_small = 0x7f020012;
            public const int joblist_white = 0x7f020013;
            public const int light_edit_trash = 0x7f020014;
            public const int logout_white = 0x7f020015;
            public const int mail_white = 0x7f020016;
            public const int menu = 0x7f020017;
            public const int mirorio_logo_login = 0x7f020018;
            public const int refresh_white = 0x7f020019;
            public const int schedule_white = 0x7f02001a;
            public const int silverline = 0x7f02001b;
            public const int small_flag_important = 0x7f02001c;
            public const int small_flag_warning = 0x7f02001d;
        }

        public partial class Mipmap
        {
            public const int icon = 0x7f030000;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f0b0000;
        }
    }
}
