/*
 * Plain property holders for fields of Facebook replies: ResponseData carries an id or an
 * ErrorData with a code and a subcode, and UserInfoData holds a user's id, username, name and
 * link.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace FacebookWP8
{
    public class ResponseData
    {
        public String id { get; set; }
        public ErrorData error { get; set; }
    }
    public class ErrorData
    {
        public int code { get; set; }
        public int error_subcode { get; set; }
    }
    /// <summary>
    /// The user info answer of Facebook.getUserInfo.
    /// </summary>
    public class UserInfoData
    {
        public String id { get; set; }
        public String username { get; set; }
        public String name { get; set; }
        public String link { get; set; }
    }
}
