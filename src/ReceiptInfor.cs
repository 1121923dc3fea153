public class ReceiptInfor
{
}
