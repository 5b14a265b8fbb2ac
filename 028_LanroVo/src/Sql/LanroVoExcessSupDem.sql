CREATE PROCEDURE LanroVoExcessSupDem
    @LastCode nvarchar(8)
AS
-- After pegging, what is left over becomes result rows too, numbered on from @LastCode: the
-- unpegged quantity of each supply as excess supply, demand type EXCESS, and the uncovered
-- quantity of each demand as a demand without supply.
INSERT INTO [@LBSIPEGR] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemDue, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemOrdDate, U_DemActQty, U_DemParItem,
    U_DemParType, U_DemParDocNum, U_DemParDocEntry, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupParItem, U_SupParType,
    U_SupParDocNum, U_SupParDocEntry, U_PegMsg, U_PegCode, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY X.Kind, X.Code)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY X.Kind, X.Code)),
    X.ItemCode, X.DemType, X.DemWhs, X.DemDue, X.DemObjId, X.DemPri, X.DemQty, X.DemDocNum, X.DemLineNum,
    X.DemDocEntry, X.DemOrdDate, X.DemActQty, X.DemParItem, X.DemParType, X.DemParDocNum, X.DemParDocEntry,
    X.SupType, X.SupWhs, X.SupDue, X.SupObjId, X.SupPri, X.SupQty, X.SupDocNum, X.SupLineNum, X.SupDocEntry,
    X.SupParItem, X.SupParType, X.SupParDocNum, X.SupParDocEntry, X.Msg, X.MsgCode, GETDATE()
FROM (SELECT 1 AS Kind, S.Code, S.U_ItemCode AS ItemCode, 'EXCESS' AS DemType, S.U_SupWhsCode AS DemWhs,
             S.U_SupDue AS DemDue, 0 AS DemObjId, 0 AS DemPri, 0 AS DemQty, 0 AS DemDocNum, 0 AS DemLineNum,
             0 AS DemDocEntry, NULL AS DemOrdDate, 0 AS DemActQty, NULL AS DemParItem, NULL AS DemParType,
             0 AS DemParDocNum, 0 AS DemParDocEntry, S.U_SupType AS SupType, S.U_SupWhsCode AS SupWhs,
             S.U_SupDue AS SupDue, S.U_SupObjId AS SupObjId, S.U_SupPri AS SupPri, S.U_SupQtyDue - S.U_SupQtyPeg AS SupQty,
             S.U_SupDocNum AS SupDocNum, S.U_SupLineNum AS SupLineNum, S.U_SupDocEntry AS SupDocEntry,
             S.U_SupParItem AS SupParItem, S.U_SupParType AS SupParType, S.U_SupParDocNum AS SupParDocNum,
             S.U_SupParDocEntry AS SupParDocEntry, 'Excess supply' AS Msg, 'EXCESS' AS MsgCode
      FROM [@LBSIPEGS] S
      WHERE S.U_SupQtyDue > S.U_SupQtyPeg AND S.Code <> '99999999'
      UNION ALL
      SELECT 2, D.Code, D.U_ItemCode, D.U_DemType, D.U_DemWhsCode, D.U_DemDate, D.U_DemObjId, D.U_DemPri,
             D.U_DemQtyReq - D.U_DemQtyPeg, D.U_DemDocNum, D.U_DemLineNum, D.U_DemDocEntry, D.U_DemOrdDate,
             D.U_DemActQty, D.U_DemParItem, D.U_DemParType, D.U_DemParDocNum, D.U_DemParDocEntry,
             NULL, NULL, NULL, 0, 0, 0, 0, 0, 0, NULL, NULL, 0, 0, 'Demand not covered', 'NOSUP'
      FROM [@LBSIPEGD] D
      WHERE D.U_DemQtyReq > D.U_DemQtyPeg) X;
