using System.Text;

/// <summary>
/// Turns numbers into display text: ASCII digits into full-width digits, and large numbers into
/// Japanese myriad units (万 億 兆 京 …), each unit 10^4 times the one before.
/// </summary>
public static class UnitConversion {

    // 万進の単位（1万 = 10^4、1億 = 10^8 …）。無量大数(10^68)より上は無量大数の数で表す
    private static readonly string[] units = {
        "", "万", "億", "兆", "京", "垓", "𥝱", "穣", "溝", "澗", "正", "載", "極",
        "恒河沙", "阿僧祇", "那由他", "不可思議", "無量大数"
    };

    // 半角数字を全角数字に変換する（数字以外はそのまま）
    public static string HanToZenNum(string str) {
        StringBuilder sb = new StringBuilder(str.Length);
        foreach (char c in str) {
            if (c >= '0' && c <= '9') {
                sb.Append((char)(c - '0' + '０'));
            } else {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The largest unit only, the rest cut off: 12345 → "1万", 123456789 → "1億". Numbers under
    /// 10000 are plain integers.
    /// </summary>
    public static string ManConversion(double num) {
        return Conversion(num, false);
    }

    /// <summary>
    /// The largest unit and the next one: 123456789 → "1億2345万", 12345 → "1万2345"; a zero next
    /// part is left out (100000000 → "1億"). Numbers under 10000 are plain integers.
    /// </summary>
    public static string ManSenConversion(double num) {
        return Conversion(num, true);
    }

    private static string Conversion(double num, bool nextFlg) {
        string sign = string.Empty;
        if (num < 0) {
            sign = "-";
            num = -num;
        }
        num = System.Math.Floor(num);
        if (num < 10000) {
            return sign + num.ToString("0");
        }

        // 一番大きい単位を探す
        int unit = 0;
        double unitValue = 1;
        while (unit < units.Length - 1 && num >= unitValue * 10000) {
            unit++;
            unitValue *= 10000;
        }
        double top = System.Math.Floor(num / unitValue);
        // 割り算の丸めで 10000 になった場合は次の単位へ
        if (top >= 10000 && unit < units.Length - 1) {
            unit++;
            unitValue *= 10000;
            top = System.Math.Floor(num / unitValue);
        }
        string result = sign + top.ToString("0") + units[unit];

        if (nextFlg) {
            double nextValue = unitValue / 10000;
            double next = System.Math.Floor((num - top * unitValue) / nextValue);
            if (next > 0 && next < 10000) {
                result += next.ToString("0") + units[unit - 1];
            }
        }
        return result;
    }
}
