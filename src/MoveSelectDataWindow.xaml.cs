/*
 * Lists the stored user-created data sets that can be moved and, on OK, records the chosen subject
 * and year. The constructor scans the same registry locations and builds the same "Xam"
 * year-and-label rows as the delete window, and closes itself with a message when none exist.
 * btnOK_Click turns the selected row back into App.sKamoku, sKamokuCd, sKamokuCdName and sNendo;
 * unlike the delete window, it does not read the stored DataDir path. IsCancel starts true and
 * becomes false only when OK closes the window.
 */
using Microsoft.Win32;
using System.Windows;

namespace XamCopyTool
{
    // "ユーザ作成問題"移動ウインドウ
    public partial class MoveSelectDataWindow : Window
    {
        // キャンセルボタン有無
        public bool IsCancel { get; private set; }

        // コンストラクタ
        public MoveSelectDataWindow()
        {
            // Creates lstStoredData, so it has to run before the list is cleared and filled.
            InitializeComponent();

            // 初期化
            IsCancel = true;

            // Every year and subject is read under the one fixed key "Xam2018".
            string sRegsPos = "SOFTWARE\\LANRILOR\\Xam2018";
            // Set by any subject that adds a row; if it stays false, the window closes itself
            // after loading.
            bool bDataFlag = false;

            // Kept outside the try so the finally block can dispose it.
            RegistryKey objRegistryKey;

            // Empties the list so only rows from this scan are shown.
            lstStoredData.Items.Clear();

            // Reads the 32-bit registry view, the same view the delete window uses for this data.
            objRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            try
            {
                // 生物
                if (App.bAdminBiology == true)
                {
                    // A null key means the subject has no subkey; nothing is added for it and the
                    // scan moves on.
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Biology"))
                    {
                        if (key != null)
                        {
                            // Nineteen slots, i = 0 through 18, map to the years 2000 through
                            // 2018.
                            for (int i = 0; i <= 18; i++)
                            {
                                // e.g. i = 12 reads "DataDir12"; an absent value comes back as the
                                // default "", never null.
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                // A value must be at least three characters long to be listed.
                                if (2 < sDataDir.Length)
                                {
                                    // btnOK_Click reads the year from characters 3-6 of this text
                                    // and finds the subject by its label, so the format must stay
                                    // in step with it; i = 12 gives "Xam2012  生物".
                                    lstStoredData.Items.Add(string.Format("Xam{0}  生物", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            // The using block then disposes the key as well, also when a read
                            // inside the loop throws.
                            key.Close();
                        }
                    }
                }

                // 化学
                if (App.bAdminChemistry == true)
                {
                    // Each further subject runs the same scan on its own subkey, so the list is
                    // ordered by subject in this sequence and by year within each subject.
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Chemistry"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  化学", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 英語
                if (App.bAdminEnglish == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\English"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  英語", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 地理
                if (App.bAdminGeography == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Geography"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  地理", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 日本史
                if (App.bAdminHistory == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\History"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  日本史", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 国語
                if (App.bAdminJapanese == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Japanese"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  国語", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 数学
                if (App.bAdminMathematics == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Mathematics"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  数学", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 物理
                if (App.bAdminPhysics == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Physics"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  物理", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 公民
                if (App.bAdminciVics == true)
                {
                    // ciVics is the subkey name exactly as scanned; btnOK_Click stores the same
                    // spelling for 公民.
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\ciVics"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  公民", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 世界史
                if (App.bAdminWorldHistory == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\WorldHistory"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    lstStoredData.Items.Add(string.Format("Xam{0}  世界史", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // 地学・総合
                if (App.bAdminEarth == true)
                {
                    using (RegistryKey key = objRegistryKey.OpenSubKey(sRegsPos + "\\Earth"))
                    {
                        if (key != null)
                        {
                            for (int i = 0; i <= 18; i++)
                            {
                                string sDataDir = key.GetValue("DataDir" + i.ToString("D2"), "").ToString();
                                if (2 < sDataDir.Length)
                                {
                                    // 地学・総合 is scanned last, so its rows come at the end of the
                                    // list when the subject is enabled.
                                    lstStoredData.Items.Add(string.Format("Xam{0}  地学・総合", (2000 + i).ToString("D4")));
                                    bDataFlag = true;
                                }
                            }
                            key.Close();
                        }
                    }
                }

                // レジストリクローズ
                objRegistryKey.Close();
            }
            finally
            {
                // Releases the base key on every exit from the try, including an exception from a
                // subkey read, which skips the Close above.
                if (objRegistryKey != null)    // nullでもIDisposableの実装されているものは、
                    objRegistryKey.Dispose();    // インスタンスを開放する
            }

            // If nothing was listed, the message is shown and the window closes as soon as it is
            // loaded, so the caller's ShowDialog returns with IsCancel still true (a cancel).
            if (bDataFlag == false)
            {
                // Appears before the window itself, since the constructor runs before the window
                // is shown.
                MessageBox.Show("移動できるデータがありません。", "Xamコピーツール", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                IsCancel = true;
                // The handler is attached in the constructor and fires once the window loads, so
                // the dialog opens and then ends straight away.
                this.Loaded += (objSender, objArgs) => this.Close();
                return;
            }
        }

        // OKボタンが押されたら
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // データが選択されているか判定
            if (lstStoredData.SelectedIndex < 0)
            {
                // Without a selection the window stays open for another try, and App's fields stay
                // as they were.
                MessageBox.Show("移動するデータを選択してください。", "Xamコピーツール", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // 選択されている科目を判定
            if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("生物"))
            {
                // 生物
                App.sKamoku = "生物";
                // The code letter and subkey name set here go together with the label; for this
                // subject they are B and Biology.
                App.sKamokuCd = "B";
                App.sKamokuCdName = "Biology";
                // Characters 3-6 of the row are the year: "Xam2012  生物" yields "2012".
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("化学"))
            {
                // 化学
                App.sKamoku = "化学";
                App.sKamokuCd = "C";
                App.sKamokuCdName = "Chemistry";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("英語"))
            {
                // 英語
                App.sKamoku = "英語";
                App.sKamokuCd = "E";
                App.sKamokuCdName = "English";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("地理"))
            {
                // 地理
                App.sKamoku = "地理";
                App.sKamokuCd = "G";
                App.sKamokuCdName = "Geography";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("日本史"))
            {
                // 日本史
                App.sKamoku = "日本史";
                App.sKamokuCd = "H";
                App.sKamokuCdName = "History";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("国語"))
            {
                // 国語
                App.sKamoku = "国語";
                App.sKamokuCd = "J";
                App.sKamokuCdName = "Japanese";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("数学"))
            {
                // 数学
                App.sKamoku = "数学";
                App.sKamokuCd = "M";
                App.sKamokuCdName = "Mathematics";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("物理"))
            {
                // 物理
                App.sKamoku = "物理";
                App.sKamokuCd = "P";
                App.sKamokuCdName = "Physics";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("公民"))
            {
                // 公民
                App.sKamoku = "公民";
                App.sKamokuCd = "V";
                App.sKamokuCdName = "ciVics";
                // 公民 pairs with code V and subkey ciVics.
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("世界史"))
            {
                // 世界史
                App.sKamoku = "世界史";
                App.sKamokuCd = "W";
                App.sKamokuCdName = "WorldHistory";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else if (-1 < lstStoredData.SelectedItem.ToString().IndexOf("地学・総合"))
            {
                // 地学・総合
                App.sKamoku = "地学・総合";
                // 地学・総合 takes code T with subkey Earth; it is tested last, and no other label
                // appears inside it, so the order of the chain does not change which branch
                // matches.
                App.sKamokuCd = "T";
                App.sKamokuCdName = "Earth";
                App.sNendo = lstStoredData.SelectedItem.ToString().Substring(3, 4);
            }
            else
            {
                // 移動する科目が正しくなかった場合、空文字を設定する
                App.sKamoku = "";
                // Every row the constructor adds carries one of the labels above, so only other
                // text reaches this branch; all four fields are left empty, and the window still
                // closes with IsCancel false.
                App.sKamokuCd = "";
                App.sKamokuCdName = "";
                App.sNendo = "";
            }

            // キャンセルボタン有無切り替え
            IsCancel = false;
            // IsCancel is already false when Close runs, so the result can be read as soon as the
            // dialog returns.
            this.Close();
            return;
        }

        // キャンセルボタンが押されたら
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes with IsCancel true and leaves App's fields as they were.
            IsCancel = true;
            this.Close();
            return;
        }

        // ウインドウがCloseされたら
        private void Window_Closed(object sender, System.EventArgs e)
        {
        }
    }
}
