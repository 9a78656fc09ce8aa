using System;

// ヘルプ（HelpDataTable の1件）。中身を読むコードはない
[Serializable]
public class Help {
}
