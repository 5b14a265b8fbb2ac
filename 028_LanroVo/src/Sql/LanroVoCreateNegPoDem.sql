CREATE PROCEDURE LanroVoCreateNegPoDem
    @LastCode nvarchar(8),
    @DemPri int,
    @WhsList nvarchar(4000)
AS
-- An open purchase order line with a negative quantity, goods going back to the vendor, is
-- demand for that quantity on its delivery date.
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.ShipDate, H.DocNum, D.LineNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.ShipDate, H.DocNum, D.LineNum)),
    D.ItemCode, 'PO', D.WhsCode, 22, @DemPri,
    0 - D.OpenQty, 0, 0 - D.Quantity, H.DocNum, D.LineNum, H.DocEntry, date(D.ShipDate),
    date(H.DocDate), 1, 0, GETDATE()
FROM OPOR H
INNER JOIN POR1 D ON D.DocEntry = H.DocEntry
INNER JOIN OITM ON OITM.ItemCode = D.ItemCode AND OITM.InvntItem = 'Y'
WHERE H.DocStatus = 'O' AND D.LineStatus = 'O' AND D.OpenQty < 0
  AND instr('|' || @WhsList || '|', '|' || D.WhsCode || '|') > 0;
