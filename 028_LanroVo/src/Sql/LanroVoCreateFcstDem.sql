CREATE PROCEDURE LanroVoCreateFcstDem
    @LastCode nvarchar(8),
    @DemPri int,
    @WhsList nvarchar(4000)
AS
-- Demand from the planning forecast @LBSIPEGP.U_FcstCode: its quantities from today on in the
-- listed warehouses. Sales orders consume them afterwards, see LanroVoConsumeForecast.
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY F.Date, F.ItemCode, F.WhsCode)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY F.Date, F.ItemCode, F.WhsCode)),
    F.ItemCode, 'FCST', F.WhsCode, 198, @DemPri,
    F.Quantity, 0, F.Quantity, H.AbsID, 0, H.AbsID, date(F.Date),
    date(GETDATE()), 1, 0, GETDATE()
FROM OFCT H
INNER JOIN [@LBSIPEGP] PEGP ON PEGP.U_FcstCode = H.Code
INNER JOIN FCT1 F ON F.AbsID = H.AbsID
INNER JOIN OITM ON OITM.ItemCode = F.ItemCode AND OITM.InvntItem = 'Y'
WHERE F.Quantity > 0 AND date(F.Date) >= date(GETDATE())
  AND instr('|' || @WhsList || '|', '|' || F.WhsCode || '|') > 0;
