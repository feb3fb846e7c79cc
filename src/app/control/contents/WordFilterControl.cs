/*
 * Checks nicknames and invitation codes and masks banned words in text, using BadNicknameData
 * entries from storage. The keyword checks run only while both this control and that storage are
 * open; otherwise every nickname passes and text comes back unchanged. The invitation-code check
 * is a plain pattern test and needs neither.
 */
using System.Text.RegularExpressions;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.app.control.contents
{
public static class WordFilterControl {
    private const string CLASSNAME = "WordFilterControl";
    /// <summary>
    /// The mask character, repeated once per character of a matched keyword.
    /// </summary>
    public static string ReplacedChar = "*";

    public static bool IsOpened { get; private set; }
    public static void Open() {
        Close();
        IsOpened = true;
    }

    public static void Close() {
        if (IsOpened) {
            IsOpened = false;
        }
    }

    /// <summary>
    /// Strict keywords match anywhere inside the nickname, while the others must equal the whole
    /// nickname. Strict "abc" rejects "xabcx"; non-strict "abc" rejects only "abc".
    /// </summary>
    public static bool IsBadNickname(string nickname) {
        if (IsOpened && Storage<short, BadNicknameData>.IsOpened) {
            foreach (BadNicknameData data in Storage<short, BadNicknameData>.Values) {
                if (data.strict) {
                    if(nickname.IndexOf(data.keyword) != -1) {
                        return true;
                    }
                } else {
                    if(nickname == data.keyword) {
                        return true;
                    }
                }
            }
        } return false;
    }

    /// <summary>
    /// The code is bad when any character is outside ASCII letters and digits, or when it is empty,
    /// since the pattern needs at least one character. "AB12" passes and "AB-12" fails.
    /// </summary>
    public static bool IsBadInvitationCode(string code) {
        //~ 영어와 숫자만 조사한다
        Regex regex = new Regex("^[A-Za-z0-9]+$");
        return !regex.IsMatch(code);
    }

    /// <summary>
    /// Only entries flagged wordFilter are applied, in storage order, and each one replaces every
    /// occurrence. Later keywords see text already masked by earlier ones.
    /// </summary>
    public static string ToFilteredString(string text) {
        string result = text;
        if (IsOpened && Storage<short, BadNicknameData>.IsOpened) {
            foreach (BadNicknameData data in Storage<short, BadNicknameData>.Values) {
                if (data.wordFilter) {
                    if(result.Contains(data.keyword)) {
                        result = DoReplace(result, data.keyword);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The mask is ReplacedChar repeated once per keyword character, so with the default "abc"
    /// becomes "***".
    /// </summary>
    private static string DoReplace(string target, string str) {
        string replace = string.Empty;
        for (int i = 0, n = str.Length; i < n; i++) {
            replace += ReplacedChar;
        }
        return target.Replace(str, replace);
    }
}
}
