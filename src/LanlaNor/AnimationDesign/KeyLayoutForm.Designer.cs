namespace LanlaNor.AnimationDesign
{
    partial class KeyLayoutForm
    {
        protected System.Windows.Forms.Button btnEsc;
        protected System.Windows.Forms.Button btnF1;
        protected System.Windows.Forms.Button btnF2;
        protected System.Windows.Forms.Button btnF3;
        protected System.Windows.Forms.Button btnF4;
        protected System.Windows.Forms.Button btnF5;
        protected System.Windows.Forms.Button btnF6;
        protected System.Windows.Forms.Button btnF7;
        protected System.Windows.Forms.Button btnF8;
        protected System.Windows.Forms.Button btnF9;
        protected System.Windows.Forms.Button btnF10;
        protected System.Windows.Forms.Button btnF11;
        protected System.Windows.Forms.Button btnF12;
        protected System.Windows.Forms.Button btnOemtilde;
        protected System.Windows.Forms.Button btn1;
        protected System.Windows.Forms.Button btn2;
        protected System.Windows.Forms.Button btn3;
        protected System.Windows.Forms.Button btn4;
        protected System.Windows.Forms.Button btn5;
        protected System.Windows.Forms.Button btn6;
        protected System.Windows.Forms.Button btn7;
        protected System.Windows.Forms.Button btn8;
        protected System.Windows.Forms.Button btn9;
        protected System.Windows.Forms.Button btn0;
        protected System.Windows.Forms.Button btnMinus;
        protected System.Windows.Forms.Button btnPlus;
        protected System.Windows.Forms.Button btnBackSpace;
        protected System.Windows.Forms.Button btnTab;
        protected System.Windows.Forms.Button btnQ;
        protected System.Windows.Forms.Button btnW;
        protected System.Windows.Forms.Button btnE;
        protected System.Windows.Forms.Button btnR;
        protected System.Windows.Forms.Button btnT;
        protected System.Windows.Forms.Button btnY;
        protected System.Windows.Forms.Button btnU;
        protected System.Windows.Forms.Button btnI;
        protected System.Windows.Forms.Button btnO;
        protected System.Windows.Forms.Button btnP;
        protected System.Windows.Forms.Button btnLeftBracket;
        protected System.Windows.Forms.Button btnRightBracket;
        protected System.Windows.Forms.Button btnPipe;
        protected System.Windows.Forms.Button btnCaps;
        protected System.Windows.Forms.Button btnA;
        protected System.Windows.Forms.Button btnS;
        protected System.Windows.Forms.Button btnD;
        protected System.Windows.Forms.Button btnF;
        protected System.Windows.Forms.Button btnG;
        protected System.Windows.Forms.Button btnH;
        protected System.Windows.Forms.Button btnJ;
        protected System.Windows.Forms.Button btnK;
        protected System.Windows.Forms.Button btnL;
        protected System.Windows.Forms.Button btnSemiColon;
        protected System.Windows.Forms.Button btnQuote;
        protected System.Windows.Forms.Button btnShift;
        protected System.Windows.Forms.Button btnZ;
        protected System.Windows.Forms.Button btnX;
        protected System.Windows.Forms.Button btnC;
        protected System.Windows.Forms.Button btnV;
        protected System.Windows.Forms.Button btnB;
        protected System.Windows.Forms.Button btnN;
        protected System.Windows.Forms.Button btnM;
        protected System.Windows.Forms.Button btnComma;
        protected System.Windows.Forms.Button btnPeriod;
        protected System.Windows.Forms.Button btnQuestion;
        protected System.Windows.Forms.Button btnCtrl;
        protected System.Windows.Forms.Button btnAlt;
        protected System.Windows.Forms.Button btnSpace;
        protected System.Windows.Forms.Button btnNone;
        protected System.Windows.Forms.Button btnInsert;
        protected System.Windows.Forms.Button btnHome;
        protected System.Windows.Forms.Button btnPageUp;
        protected System.Windows.Forms.Button btnDelete;
        protected System.Windows.Forms.Button btnEnd;
        protected System.Windows.Forms.Button btnPageDown;
        protected System.Windows.Forms.Button btnUpArrow;
        protected System.Windows.Forms.Button btnLeftArrow;
        protected System.Windows.Forms.Button btnDownArrow;
        protected System.Windows.Forms.Button btnRightArrow;
        protected System.Windows.Forms.Button btnDivide;
        protected System.Windows.Forms.Button btnMultiply;
        protected System.Windows.Forms.Button btnSubtract;
        protected System.Windows.Forms.Button btnN7;
        protected System.Windows.Forms.Button btnN8;
        protected System.Windows.Forms.Button btnN9;
        protected System.Windows.Forms.Button btnAdd;
        protected System.Windows.Forms.Button btnN4;
        protected System.Windows.Forms.Button btnN5;
        protected System.Windows.Forms.Button btnN6;
        protected System.Windows.Forms.Button btnN1;
        protected System.Windows.Forms.Button btnN2;
        protected System.Windows.Forms.Button btnN3;
        protected System.Windows.Forms.Button btnN0;
        protected System.Windows.Forms.Button btnDecimal;
        protected System.Windows.Forms.Button btnExtraKey1;
        protected System.Windows.Forms.Button btnExtraKey2;
        protected System.Windows.Forms.Button btnExtraKey3;
        protected System.Windows.Forms.Button btnExtraKey4;
        protected System.Windows.Forms.Button btnExtraKey5;
        protected System.Windows.Forms.Button btnExtraKey6;
        protected System.Windows.Forms.Button btnExtraKey7;
        protected System.Windows.Forms.Button btnExtraKey8;
        protected System.Windows.Forms.Button btnExtraKey9;
        protected System.Windows.Forms.Button btnExtraKey10;
        protected System.Windows.Forms.Button btnExtraKey11;
        protected System.Windows.Forms.Button btnExtraKey12;
        protected System.Windows.Forms.Button btnExtraKey13;
        protected System.Windows.Forms.Button btnExtraKey14;
        protected System.Windows.Forms.Button btnExtraKey15;
        protected System.Windows.Forms.Button btnExtraKey16;
        protected System.Windows.Forms.Button btnExtraKey17;
        protected System.Windows.Forms.TextBox textBox1;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.CheckBox cbxMultiKeys;
        protected System.Windows.Forms.Button btnResetHotKeys;
        protected System.Windows.Forms.Button btnResetMouseButton;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places one key button of the chart.
        /// </summary>
        private void LayoutKey(System.Windows.Forms.Button btn, string name, string text, int x, int y, int width, int tabIndex)
        {
            btn.BackColor = System.Drawing.Color.Gainsboro;
            btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn.Location = new System.Drawing.Point(x, y);
            btn.Name = name;
            btn.Size = new System.Drawing.Size(width, 28);
            btn.TabIndex = tabIndex;
            btn.Text = text;
            btn.UseVisualStyleBackColor = false;
            this.Controls.Add(btn);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnEsc = new System.Windows.Forms.Button();
            this.btnF1 = new System.Windows.Forms.Button();
            this.btnF2 = new System.Windows.Forms.Button();
            this.btnF3 = new System.Windows.Forms.Button();
            this.btnF4 = new System.Windows.Forms.Button();
            this.btnF5 = new System.Windows.Forms.Button();
            this.btnF6 = new System.Windows.Forms.Button();
            this.btnF7 = new System.Windows.Forms.Button();
            this.btnF8 = new System.Windows.Forms.Button();
            this.btnF9 = new System.Windows.Forms.Button();
            this.btnF10 = new System.Windows.Forms.Button();
            this.btnF11 = new System.Windows.Forms.Button();
            this.btnF12 = new System.Windows.Forms.Button();
            this.btnOemtilde = new System.Windows.Forms.Button();
            this.btn1 = new System.Windows.Forms.Button();
            this.btn2 = new System.Windows.Forms.Button();
            this.btn3 = new System.Windows.Forms.Button();
            this.btn4 = new System.Windows.Forms.Button();
            this.btn5 = new System.Windows.Forms.Button();
            this.btn6 = new System.Windows.Forms.Button();
            this.btn7 = new System.Windows.Forms.Button();
            this.btn8 = new System.Windows.Forms.Button();
            this.btn9 = new System.Windows.Forms.Button();
            this.btn0 = new System.Windows.Forms.Button();
            this.btnMinus = new System.Windows.Forms.Button();
            this.btnPlus = new System.Windows.Forms.Button();
            this.btnBackSpace = new System.Windows.Forms.Button();
            this.btnTab = new System.Windows.Forms.Button();
            this.btnQ = new System.Windows.Forms.Button();
            this.btnW = new System.Windows.Forms.Button();
            this.btnE = new System.Windows.Forms.Button();
            this.btnR = new System.Windows.Forms.Button();
            this.btnT = new System.Windows.Forms.Button();
            this.btnY = new System.Windows.Forms.Button();
            this.btnU = new System.Windows.Forms.Button();
            this.btnI = new System.Windows.Forms.Button();
            this.btnO = new System.Windows.Forms.Button();
            this.btnP = new System.Windows.Forms.Button();
            this.btnLeftBracket = new System.Windows.Forms.Button();
            this.btnRightBracket = new System.Windows.Forms.Button();
            this.btnPipe = new System.Windows.Forms.Button();
            this.btnCaps = new System.Windows.Forms.Button();
            this.btnA = new System.Windows.Forms.Button();
            this.btnS = new System.Windows.Forms.Button();
            this.btnD = new System.Windows.Forms.Button();
            this.btnF = new System.Windows.Forms.Button();
            this.btnG = new System.Windows.Forms.Button();
            this.btnH = new System.Windows.Forms.Button();
            this.btnJ = new System.Windows.Forms.Button();
            this.btnK = new System.Windows.Forms.Button();
            this.btnL = new System.Windows.Forms.Button();
            this.btnSemiColon = new System.Windows.Forms.Button();
            this.btnQuote = new System.Windows.Forms.Button();
            this.btnShift = new System.Windows.Forms.Button();
            this.btnZ = new System.Windows.Forms.Button();
            this.btnX = new System.Windows.Forms.Button();
            this.btnC = new System.Windows.Forms.Button();
            this.btnV = new System.Windows.Forms.Button();
            this.btnB = new System.Windows.Forms.Button();
            this.btnN = new System.Windows.Forms.Button();
            this.btnM = new System.Windows.Forms.Button();
            this.btnComma = new System.Windows.Forms.Button();
            this.btnPeriod = new System.Windows.Forms.Button();
            this.btnQuestion = new System.Windows.Forms.Button();
            this.btnCtrl = new System.Windows.Forms.Button();
            this.btnAlt = new System.Windows.Forms.Button();
            this.btnSpace = new System.Windows.Forms.Button();
            this.btnNone = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnHome = new System.Windows.Forms.Button();
            this.btnPageUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.btnPageDown = new System.Windows.Forms.Button();
            this.btnUpArrow = new System.Windows.Forms.Button();
            this.btnLeftArrow = new System.Windows.Forms.Button();
            this.btnDownArrow = new System.Windows.Forms.Button();
            this.btnRightArrow = new System.Windows.Forms.Button();
            this.btnDivide = new System.Windows.Forms.Button();
            this.btnMultiply = new System.Windows.Forms.Button();
            this.btnSubtract = new System.Windows.Forms.Button();
            this.btnN7 = new System.Windows.Forms.Button();
            this.btnN8 = new System.Windows.Forms.Button();
            this.btnN9 = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnN4 = new System.Windows.Forms.Button();
            this.btnN5 = new System.Windows.Forms.Button();
            this.btnN6 = new System.Windows.Forms.Button();
            this.btnN1 = new System.Windows.Forms.Button();
            this.btnN2 = new System.Windows.Forms.Button();
            this.btnN3 = new System.Windows.Forms.Button();
            this.btnN0 = new System.Windows.Forms.Button();
            this.btnDecimal = new System.Windows.Forms.Button();
            this.btnExtraKey1 = new System.Windows.Forms.Button();
            this.btnExtraKey2 = new System.Windows.Forms.Button();
            this.btnExtraKey3 = new System.Windows.Forms.Button();
            this.btnExtraKey4 = new System.Windows.Forms.Button();
            this.btnExtraKey5 = new System.Windows.Forms.Button();
            this.btnExtraKey6 = new System.Windows.Forms.Button();
            this.btnExtraKey7 = new System.Windows.Forms.Button();
            this.btnExtraKey8 = new System.Windows.Forms.Button();
            this.btnExtraKey9 = new System.Windows.Forms.Button();
            this.btnExtraKey10 = new System.Windows.Forms.Button();
            this.btnExtraKey11 = new System.Windows.Forms.Button();
            this.btnExtraKey12 = new System.Windows.Forms.Button();
            this.btnExtraKey13 = new System.Windows.Forms.Button();
            this.btnExtraKey14 = new System.Windows.Forms.Button();
            this.btnExtraKey15 = new System.Windows.Forms.Button();
            this.btnExtraKey16 = new System.Windows.Forms.Button();
            this.btnExtraKey17 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxMultiKeys = new System.Windows.Forms.CheckBox();
            this.btnResetHotKeys = new System.Windows.Forms.Button();
            this.btnResetMouseButton = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.LayoutKey(this.btnEsc, "btnEsc", "Esc", 12, 12, 28, 0);
            this.LayoutKey(this.btnF1, "btnF1", "F1", 57, 12, 28, 1);
            this.LayoutKey(this.btnF2, "btnF2", "F2", 87, 12, 28, 2);
            this.LayoutKey(this.btnF3, "btnF3", "F3", 117, 12, 28, 3);
            this.LayoutKey(this.btnF4, "btnF4", "F4", 147, 12, 28, 4);
            this.LayoutKey(this.btnF5, "btnF5", "F5", 192, 12, 28, 5);
            this.LayoutKey(this.btnF6, "btnF6", "F6", 222, 12, 28, 6);
            this.LayoutKey(this.btnF7, "btnF7", "F7", 252, 12, 28, 7);
            this.LayoutKey(this.btnF8, "btnF8", "F8", 282, 12, 28, 8);
            this.LayoutKey(this.btnF9, "btnF9", "F9", 327, 12, 28, 9);
            this.LayoutKey(this.btnF10, "btnF10", "F10", 357, 12, 28, 10);
            this.LayoutKey(this.btnF11, "btnF11", "F11", 387, 12, 28, 11);
            this.LayoutKey(this.btnF12, "btnF12", "F12", 417, 12, 28, 12);
            this.LayoutKey(this.btnOemtilde, "btnOemtilde", "`", 12, 42, 28, 13);
            this.LayoutKey(this.btn1, "btn1", "1", 42, 42, 28, 14);
            this.LayoutKey(this.btn2, "btn2", "2", 72, 42, 28, 15);
            this.LayoutKey(this.btn3, "btn3", "3", 102, 42, 28, 16);
            this.LayoutKey(this.btn4, "btn4", "4", 132, 42, 28, 17);
            this.LayoutKey(this.btn5, "btn5", "5", 162, 42, 28, 18);
            this.LayoutKey(this.btn6, "btn6", "6", 192, 42, 28, 19);
            this.LayoutKey(this.btn7, "btn7", "7", 222, 42, 28, 20);
            this.LayoutKey(this.btn8, "btn8", "8", 252, 42, 28, 21);
            this.LayoutKey(this.btn9, "btn9", "9", 282, 42, 28, 22);
            this.LayoutKey(this.btn0, "btn0", "0", 312, 42, 28, 23);
            this.LayoutKey(this.btnMinus, "btnMinus", "-", 342, 42, 28, 24);
            this.LayoutKey(this.btnPlus, "btnPlus", "=", 372, 42, 28, 25);
            this.LayoutKey(this.btnBackSpace, "btnBackSpace", "Back", 402, 42, 58, 26);
            this.LayoutKey(this.btnTab, "btnTab", "Tab", 12, 72, 43, 27);
            this.LayoutKey(this.btnQ, "btnQ", "Q", 57, 72, 28, 28);
            this.LayoutKey(this.btnW, "btnW", "W", 87, 72, 28, 29);
            this.LayoutKey(this.btnE, "btnE", "E", 117, 72, 28, 30);
            this.LayoutKey(this.btnR, "btnR", "R", 147, 72, 28, 31);
            this.LayoutKey(this.btnT, "btnT", "T", 177, 72, 28, 32);
            this.LayoutKey(this.btnY, "btnY", "Y", 207, 72, 28, 33);
            this.LayoutKey(this.btnU, "btnU", "U", 237, 72, 28, 34);
            this.LayoutKey(this.btnI, "btnI", "I", 267, 72, 28, 35);
            this.LayoutKey(this.btnO, "btnO", "O", 297, 72, 28, 36);
            this.LayoutKey(this.btnP, "btnP", "P", 327, 72, 28, 37);
            this.LayoutKey(this.btnLeftBracket, "btnLeftBracket", "[", 357, 72, 28, 38);
            this.LayoutKey(this.btnRightBracket, "btnRightBracket", "]", 387, 72, 28, 39);
            this.LayoutKey(this.btnPipe, "btnPipe", "\\", 417, 72, 43, 40);
            this.LayoutKey(this.btnCaps, "btnCaps", "Caps", 12, 102, 50, 41);
            this.LayoutKey(this.btnA, "btnA", "A", 64, 102, 28, 42);
            this.LayoutKey(this.btnS, "btnS", "S", 94, 102, 28, 43);
            this.LayoutKey(this.btnD, "btnD", "D", 124, 102, 28, 44);
            this.LayoutKey(this.btnF, "btnF", "F", 154, 102, 28, 45);
            this.LayoutKey(this.btnG, "btnG", "G", 184, 102, 28, 46);
            this.LayoutKey(this.btnH, "btnH", "H", 214, 102, 28, 47);
            this.LayoutKey(this.btnJ, "btnJ", "J", 244, 102, 28, 48);
            this.LayoutKey(this.btnK, "btnK", "K", 274, 102, 28, 49);
            this.LayoutKey(this.btnL, "btnL", "L", 304, 102, 28, 50);
            this.LayoutKey(this.btnSemiColon, "btnSemiColon", ";", 334, 102, 28, 51);
            this.LayoutKey(this.btnQuote, "btnQuote", "'", 364, 102, 28, 52);
            this.LayoutKey(this.btnShift, "btnShift", "Shift", 12, 132, 65, 53);
            this.LayoutKey(this.btnZ, "btnZ", "Z", 79, 132, 28, 54);
            this.LayoutKey(this.btnX, "btnX", "X", 109, 132, 28, 55);
            this.LayoutKey(this.btnC, "btnC", "C", 139, 132, 28, 56);
            this.LayoutKey(this.btnV, "btnV", "V", 169, 132, 28, 57);
            this.LayoutKey(this.btnB, "btnB", "B", 199, 132, 28, 58);
            this.LayoutKey(this.btnN, "btnN", "N", 229, 132, 28, 59);
            this.LayoutKey(this.btnM, "btnM", "M", 259, 132, 28, 60);
            this.LayoutKey(this.btnComma, "btnComma", ",", 289, 132, 28, 61);
            this.LayoutKey(this.btnPeriod, "btnPeriod", ".", 319, 132, 28, 62);
            this.LayoutKey(this.btnQuestion, "btnQuestion", "/", 349, 132, 28, 63);
            this.LayoutKey(this.btnCtrl, "btnCtrl", "Ctrl", 12, 162, 43, 64);
            this.LayoutKey(this.btnAlt, "btnAlt", "Alt", 57, 162, 43, 65);
            this.LayoutKey(this.btnSpace, "btnSpace", "Space", 102, 162, 178, 66);
            this.LayoutKey(this.btnNone, "btnNone", "None", 282, 162, 58, 67);
            this.LayoutKey(this.btnInsert, "btnInsert", "Insert", 477, 42, 28, 68);
            this.LayoutKey(this.btnHome, "btnHome", "Home", 507, 42, 28, 69);
            this.LayoutKey(this.btnPageUp, "btnPageUp", "PageUp", 537, 42, 28, 70);
            this.LayoutKey(this.btnDelete, "btnDelete", "Delete", 477, 72, 28, 71);
            this.LayoutKey(this.btnEnd, "btnEnd", "End", 507, 72, 28, 72);
            this.LayoutKey(this.btnPageDown, "btnPageDown", "PageDown", 537, 72, 28, 73);
            this.LayoutKey(this.btnUpArrow, "btnUpArrow", "UpArrow", 507, 132, 28, 74);
            this.LayoutKey(this.btnLeftArrow, "btnLeftArrow", "LeftArrow", 477, 162, 28, 75);
            this.LayoutKey(this.btnDownArrow, "btnDownArrow", "DownArrow", 507, 162, 28, 76);
            this.LayoutKey(this.btnRightArrow, "btnRightArrow", "RightArrow", 537, 162, 28, 77);
            this.LayoutKey(this.btnDivide, "btnDivide", "Divide", 612, 42, 28, 78);
            this.LayoutKey(this.btnMultiply, "btnMultiply", "Multiply", 642, 42, 28, 79);
            this.LayoutKey(this.btnSubtract, "btnSubtract", "Subtract", 672, 42, 28, 80);
            this.LayoutKey(this.btnN7, "btnN7", "N7", 582, 72, 28, 81);
            this.LayoutKey(this.btnN8, "btnN8", "N8", 612, 72, 28, 82);
            this.LayoutKey(this.btnN9, "btnN9", "N9", 642, 72, 28, 83);
            this.LayoutKey(this.btnAdd, "btnAdd", "Add", 672, 72, 28, 84);
            this.LayoutKey(this.btnN4, "btnN4", "N4", 582, 102, 28, 85);
            this.LayoutKey(this.btnN5, "btnN5", "N5", 612, 102, 28, 86);
            this.LayoutKey(this.btnN6, "btnN6", "N6", 642, 102, 28, 87);
            this.LayoutKey(this.btnN1, "btnN1", "N1", 582, 132, 28, 88);
            this.LayoutKey(this.btnN2, "btnN2", "N2", 612, 132, 28, 89);
            this.LayoutKey(this.btnN3, "btnN3", "N3", 642, 132, 28, 90);
            this.LayoutKey(this.btnN0, "btnN0", "N0", 582, 162, 28, 91);
            this.LayoutKey(this.btnDecimal, "btnDecimal", "Decimal", 642, 162, 28, 92);
            this.LayoutKey(this.btnExtraKey1, "btnExtraKey1", "ExtraKey1", 12, 199, 28, 93);
            this.LayoutKey(this.btnExtraKey2, "btnExtraKey2", "ExtraKey2", 42, 199, 28, 94);
            this.LayoutKey(this.btnExtraKey3, "btnExtraKey3", "ExtraKey3", 72, 199, 28, 95);
            this.LayoutKey(this.btnExtraKey4, "btnExtraKey4", "ExtraKey4", 102, 199, 28, 96);
            this.LayoutKey(this.btnExtraKey5, "btnExtraKey5", "ExtraKey5", 132, 199, 28, 97);
            this.LayoutKey(this.btnExtraKey6, "btnExtraKey6", "ExtraKey6", 162, 199, 28, 98);
            this.LayoutKey(this.btnExtraKey7, "btnExtraKey7", "ExtraKey7", 192, 199, 28, 99);
            this.LayoutKey(this.btnExtraKey8, "btnExtraKey8", "ExtraKey8", 222, 199, 28, 100);
            this.LayoutKey(this.btnExtraKey9, "btnExtraKey9", "ExtraKey9", 252, 199, 28, 101);
            this.LayoutKey(this.btnExtraKey10, "btnExtraKey10", "ExtraKey10", 282, 199, 28, 102);
            this.LayoutKey(this.btnExtraKey11, "btnExtraKey11", "ExtraKey11", 312, 199, 28, 103);
            this.LayoutKey(this.btnExtraKey12, "btnExtraKey12", "ExtraKey12", 342, 199, 28, 104);
            this.LayoutKey(this.btnExtraKey13, "btnExtraKey13", "ExtraKey13", 372, 199, 28, 105);
            this.LayoutKey(this.btnExtraKey14, "btnExtraKey14", "ExtraKey14", 402, 199, 28, 106);
            this.LayoutKey(this.btnExtraKey15, "btnExtraKey15", "ExtraKey15", 432, 199, 28, 107);
            this.LayoutKey(this.btnExtraKey16, "btnExtraKey16", "ExtraKey16", 462, 199, 28, 108);
            this.LayoutKey(this.btnExtraKey17, "btnExtraKey17", "ExtraKey17", 492, 199, 28, 109);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 248);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(440, 60);
            this.textBox1.TabIndex = 200;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(464, 248);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 18);
            this.label1.TabIndex = 201;
            this.label1.Text = "Click keys or press them on the keyboard.";
            // 
            // cbxMultiKeys
            // 
            this.cbxMultiKeys.Location = new System.Drawing.Point(464, 270);
            this.cbxMultiKeys.Name = "cbxMultiKeys";
            this.cbxMultiKeys.Size = new System.Drawing.Size(160, 20);
            this.cbxMultiKeys.TabIndex = 202;
            this.cbxMultiKeys.Text = "Key combination";
            // 
            // btnResetHotKeys
            // 
            this.btnResetHotKeys.Location = new System.Drawing.Point(12, 318);
            this.btnResetHotKeys.Name = "btnResetHotKeys";
            this.btnResetHotKeys.Size = new System.Drawing.Size(110, 26);
            this.btnResetHotKeys.TabIndex = 203;
            this.btnResetHotKeys.Text = "Reset Hot Keys";
            this.btnResetHotKeys.Click += new System.EventHandler(this.btnResetHotKeys_Click);
            // 
            // btnResetMouseButton
            // 
            this.btnResetMouseButton.Location = new System.Drawing.Point(128, 318);
            this.btnResetMouseButton.Name = "btnResetMouseButton";
            this.btnResetMouseButton.Size = new System.Drawing.Size(130, 26);
            this.btnResetMouseButton.TabIndex = 204;
            this.btnResetMouseButton.Text = "Reset Mouse Button";
            this.btnResetMouseButton.Click += new System.EventHandler(this.btnResetMouseButton_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(576, 318);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.TabIndex = 205;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(662, 318);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 206;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // KeyLayoutForm
            // 
            this.ClientSize = new System.Drawing.Size(754, 354);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxMultiKeys);
            this.Controls.Add(this.btnResetHotKeys);
            this.Controls.Add(this.btnResetMouseButton);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeyLayoutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Key Chart";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
